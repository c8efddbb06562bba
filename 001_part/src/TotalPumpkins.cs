/*
 * Adds the number in this object's name to Game.TotalPumpkinsCnt once, then removes this
 * component.
 */
using UnityEngine;

[System.Serializable]
public class TotalPumpkins : MonoBehaviour
{
    public virtual void Start()
    {
        Game.TotalPumpkinsCnt += System.Convert.ToInt32(this.gameObject.name);

        Object.Destroy(this);
    }
}
