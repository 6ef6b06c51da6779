/*
 * One node of the doubly linked chain of path portions that CreatePath builds. Start caches the
 * portion's root, moves the node to layer 10 and adds a 70-unit trigger box. When the player's
 * solid collider enters, the trigger turns itself off so it fires once. The previous portion is
 * then destroyed a second later and CreatePath builds further ahead. On a game reset, each piece
 * destroys its own portion.
 */
using UnityEngine;

public class Piece : MonoBehaviour
{
    public Piece nextPiece;
    public Piece prevPiece;

    public GameObject cachePieceGO;
    public Transform cacheTform;

    public static bool isEndTutoPortion = false;

    public void Start()
    {
        cacheTform = transform;
        cachePieceGO = transform.root.gameObject;

        gameObject.layer = 10;

        BoxCollider bc = gameObject.AddComponent<BoxCollider>();
        bc.isTrigger = true;
        bc.center = Vector3.forward;
        bc.size = new Vector3(70, 70, 70);

        EventGame.ResetEvent += Reset;
    }

    void Reset()
    {
        CreatePath.instance.RemovePortionsToList(cachePieceGO);
        Destroy(cachePieceGO);
    }

    void OnDestroy()
    {
        EventGame.ResetEvent -= Reset;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && !other.isTrigger)
        {
            CollisionHandler collHand = other.transform.root.GetComponent<CollisionHandler>();
            // The first entry after a revive only clears the flag, so nothing is destroyed or
            // built.
            if (collHand.wasRevive)
            {
                collHand.wasRevive = false;
                return;
            }
            
            GetComponent<Collider>().enabled = false;
            
            KillPrevPiece();

            if(TutorialManager.tutoPlayedIntPlayerpref != 0)
                     CreatePath.instance.BuildPath();
        }
    }

    public void KillPrevPiece()
    {
        if (prevPiece != null)
        {
            CreatePath.instance.RemovePortionsToList(prevPiece.cachePieceGO);
            Destroy(prevPiece.cachePieceGO, 1f);
        }
    }

    public virtual void KillNextPiece()
    {
        
        if (nextPiece != null)
        {
            // Recurses to the end of the chain. The last piece drops itself from CreatePath's open
            // list, and each level destroys its own portion as the calls return.
            nextPiece.KillNextPiece();
        }
        else
        {
            CreatePath.instance.RemovePiece(this);
        }

        Destroy(this.cachePieceGO);
    }

    public void DestroyObstacles()
    {
        Transform[] transforms = cachePieceGO.transform.GetComponentsInChildren<Transform>();

        foreach (Transform curTrans in transforms)
        {
            if (curTrans.CompareTag("obstacles") || curTrans.CompareTag("item"))
            {
                Destroy(curTrans.gameObject);
            }
        }
    }

}
