/*
 * Picks one of four materials for a note by its distance to Spawner.SpawnedTimmysGrave, then
 * removes this component.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ClueNote : MonoBehaviour
{
    public Material[] Materials;
    public bool Exception;

    public virtual IEnumerator Start()
    {
        yield return null;
        yield return null;
        yield return null;

        Transform G = Spawner.SpawnedTimmysGrave;
        var dist = Vector3.Distance(this.transform.position, G.position);

        // Under 70 gives material 0, 70 to under 128 gives material 1, 128 to under 200 gives
        // material 2, and anything farther gives material 3; for example, 150 gives material 2.
        if (dist < 70)
            this.renderer.material = Materials[0];
        else if (dist < 128)
            this.renderer.material = Materials[1];
        else if (dist < 200)
            this.renderer.material = Materials[2];
        else
            this.renderer.material = Materials[3];

        // When Exception is set, the renderer is turned on with a 25% chance; otherwise its
        // enabled state is left as it was.
        if (Exception)
            if (Random.value < 0.25f)
                this.renderer.enabled = true;

        Destroy(this);
    }
}
