/*
 * Opens a door by firing its animator's openIt trigger when an object named Controller enters this
 * trigger collider.
 */
using UnityEngine;

public class OpenningDoorInGame : MonoBehaviour
{
    private Transform portionCurrent;
    private GameObject player;

    public GameObject Door;
    private Animator doorAnimator;
    // Use this for initialization
    private void Start()
    {
        player = GameObject.Find("Controller");
        portionCurrent = transform.root;

        if (Door == null)
        {
            // With no door assigned, looks for a child named DoorOpenning directly under the
            // topmost parent of this object.
            Door = portionCurrent.FindChild("DoorOpenning").gameObject;
        }
        doorAnimator = Door.GetComponent<Animator>();
    }


    /// <summary>
    /// по стоклновению с персонажем, открываем дверь
    /// </summary>
    /// <param name="other">Other.</param>
    private void OnTriggerEnter(Collider other)
    {
        // doorAnimator tests false here when the door has no Animator component.
        if (doorAnimator && other.name == "Controller")
        {
            doorAnimator.SetTrigger("openIt");
        }
    }
}
