/*
 * Keeps the door's Animator disabled until the object named Controller first comes within 250
 * units, then enables it for good.
 */
using UnityEngine;

public class TutoDoorAnimation : MonoBehaviour
{

    private Transform player;
    private Transform m_Transform;
    private Animator doorAnimator;
    private bool waitAnimation;
    private float minDistance = 250;
    // Use this for initialization
    void Start()
    {
        m_Transform = transform;
        doorAnimator = m_Transform.GetComponent<Animator>();
        player = GameObject.Find("Controller").transform;
        waitAnimation = true;
        doorAnimator.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // waitAnimation turns false once the animator is on, so the distance check stops after the
        // first time it passes.
        if(waitAnimation)
        {
            if(Vector3.Distance(player.position, m_Transform.position) < minDistance)
            {
                doorAnimator.enabled = true;
                waitAnimation = false;
            }
        }
    }
}
