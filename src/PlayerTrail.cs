/*
 * Base trail visuals for a player: on death all assigned particle systems stop, and on respawn
 * they play again. The trail renderer's object can be toggled separately.
 */
using UnityEngine;

public class PlayerTrail : MonoBehaviour
{
    public MeshFilter meshMedium;
    public Renderer rendererMedium;

    public TrailRenderer trailRenderer;
    public float trailLengthTime;
    
    public Transform root;
    public TrailType trailType;

    public TrailPreview preview;

    public ParticleSystem[] particleSystems;
    public float shipVersion = 1;

    public virtual void OnPlayerDied()
    {
        ToggleParticleSystems(false);
    }

    public virtual void OnPlayerRespawned()
    {
        ToggleParticleSystems(true);
    }

    void ToggleParticleSystems( bool state )
    {
		for( int i = 0; i < particleSystems.Length; i++ )
        {
            // Null array slots are skipped so partly filled arrays are allowed.
            if (particleSystems[i] != null)
			{
				if( state )
				{
					particleSystems[i].Play();
				}else{
					particleSystems[i].Stop();
				}
            }
        }
    }

    public void ToggleLineRenderer( bool state )
    {
        if (trailRenderer != null)
            trailRenderer.gameObject.SetActive(state);
    }
}
