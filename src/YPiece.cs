/*
 * A fork portion whose two arms are YPieces linked through branch. Entering either arm turns off
 * both triggers, destroys the portion behind at once, kills the other arm's continuation and has
 * CreatePath build further.
 */
using UnityEngine;

public class YPiece : Piece
{
    private YPiece _branch;

    public YPiece branch
    {
        get { return _branch; }
        set
        {
            // This is set once: a.branch = b also sets b.branch = a. The mirrored call back onto a
            // is ignored because a's field is already filled, which ends the recursion.
            if (_branch == null)
            {
                _branch = value;
                value.branch = this;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && !other.isTrigger)
        {
            GetComponent<Collider>().enabled = false;
            branch.GetComponent<Collider>().enabled = false;

            KillPrevPiece();
            KillBranch();

            CreatePath.instance.BuildPath(); 
        }
    }

    public void KillPrevPiece()
    {
        if (prevPiece != null)
        {
            branch.prevPiece = null;

            Destroy(prevPiece.cachePieceGO);
        }
    }

    public override void KillNextPiece()
    {
        KillBranch();

        base.KillNextPiece();
       
    }

    void KillBranch()
    {
        if (branch.nextPiece != null)
        {
            branch.nextPiece.KillNextPiece();}
        
        else
        {
            CreatePath.instance.RemovePiece(this);
            CreatePath.instance.RemovePiece(branch);
        }
    }

}
