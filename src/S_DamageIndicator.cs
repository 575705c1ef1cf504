/*
 * Plays the damage flash state Normal on each hit, and plays Intense only when the destroyed tower
 * has towerId 1. Both calls enable the Animator first, and OnAnimEnd turns it off again so it
 * stays idle between hits.
 */
using UnityEngine;

public class S_DamageIndicator : MonoBehaviour
{
    #region REFERENCES
    [Header( "References" )]
    public Animator anim;
    #endregion

    private bool _animPlaying = false;

    public void OnTowerTakeDamage()
    {
        if( _animPlaying ) return;

        anim.enabled = true;
        anim.Play( "Normal" );
    }

    public void OnTowerDestroyed( object sender, CoreStateChangeInfo args )
    {
        if( args.towerId == 1 )
        {
            anim.enabled = true;
            anim.Play( "Intense" );
        }
    }

    public void OnAnimEnd()
    {
        _animPlaying = false;

        anim.enabled = false;
    }
}
