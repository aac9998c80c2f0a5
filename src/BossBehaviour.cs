using UnityEngine;
using System.Threading.Tasks;

/// <summary>
/// Plays the damage flipbook on a boss model; the flip flag mirrors the model on z while the frames
/// play and mirrors it back afterwards.
/// </summary>
public class BossBehaviour : MonoBehaviour
{
    [SerializeField] Texture[] textures;
    Material material;

    [SerializeField] bool flip;

    const int WAIT_TIME = 250;

    void Awake() => material = GetComponent<MeshRenderer>().material;

    async public void OnDamage()
    {
        //Checks if the chicken can be viewed in the same direction the player is looking
        if (flip)
        {
            // Negating z mirrors the mesh so the texture reads the same way the player is looking.
            Vector3 newScale = transform.localScale;
            newScale.z *= -1;
            transform.localScale = newScale;
        }

        //Changes to the damaged texture
        for (int i = 0; i < textures.Length; i++)
        {
            material.SetTexture("_MainTex", textures[i]);
            // Each frame stays up for WAIT_TIME ms, so a set of 4 textures takes about one second.
            await Task.Delay(WAIT_TIME);
        }

        // Undoes the first flip; two z negations restore the original scale.
        if (flip)
        {
            Vector3 newScale = transform.localScale;
            newScale.z *= -1;
            transform.localScale = newScale;
        }
    }
}
