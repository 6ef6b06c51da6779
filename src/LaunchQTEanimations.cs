/*
 * Fires the isTimeToLaunch trigger on an animator when an object tagged Player enters this trigger
 * collider.
 */
using UnityEngine;

public class LaunchQTEanimations : MonoBehaviour
{
    Animator _currentAnimator;

    public Animator _ExploseAnimator;
    // Use this for initialization
    void Start()
    {
        // Only an object with exactly this name uses the assigned _ExploseAnimator; any other uses
        // its own Animator component.
        if (gameObject.name == "PortionExplose_DarkMatter_Explose_")
        {
            _currentAnimator = _ExploseAnimator;
        }
        else
        {
            _currentAnimator = GetComponent<Animator>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            _currentAnimator.SetTrigger("isTimeToLaunch");
        }
    }
}
