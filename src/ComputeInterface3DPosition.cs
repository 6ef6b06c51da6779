/*
 * Creates two empty marker transforms under the player's Interface3DPosition child, each three
 * units from the player in a direction taken from the GUI camera. The static LaunchComputePos
 * forwards to the instance set in Start, and each call creates a new pair of markers.
 */
using UnityEngine;

public class ComputeInterface3DPosition : MonoBehaviour
{
    Vector3 coinIconScreenPosition;
	Vector3 coinIconWorldPosition;

    Vector3 lifegemIconScreenPosition;
    Vector3 lifegemIconWorldPosition;

    Transform Player;

    public Transform coinIcon, lifegemIcon;

    public static ComputeInterface3DPosition instance;

    void Start()
    {
        instance = this;
    }

    public static void LaunchComputePos()
    {
        instance.ComputePos();
    }

    public void ComputePos()
    {
        Player = transform.root;
        Transform interfacePosition = transform.root.Find("Interface3DPosition");
        Camera GUICamera = GUIController.controller.GetComponentInChildren<Camera>();

        //Coins Position
        coinIconScreenPosition = new Vector3(0.2f * Screen.width, 0.5f * Screen.height, GUICamera.farClipPlane);
        coinIconWorldPosition = (GUICamera.ScreenToWorldPoint(coinIconScreenPosition).normalized * 3f) + Player.position;

        coinIcon = new GameObject("CoinIconPosition3D").transform;
        coinIcon.position = coinIconWorldPosition;
        coinIcon.parent = interfacePosition;

        //LifeGem position
        lifegemIconScreenPosition = coinIconScreenPosition;
        lifegemIconWorldPosition = (GUICamera.ScreenToWorldPoint(lifegemIconScreenPosition).normalized * 3f) + Player.position;

        lifegemIcon = new GameObject("LifegemIconPosition3D").transform;
        lifegemIcon.position = lifegemIconWorldPosition;
        lifegemIcon.parent = interfacePosition;
    }
}
