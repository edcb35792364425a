/*
 * Spawns the assigned prefab at the spawn transform and, when enabled, drops it onto the surface a
 * downward raycast hits below that point.
 */
using Rewired;

using UnityEngine;

public class DordevexSpawnUMACharacter : MonoBehaviour {

    public GameObject CharacterGameObject;
    public Transform SpawnPos;

    public LayerMask LayerToTest;
    RaycastHit hit;
    public float offset;

    Vector3 newPos;

    //Is created by this script

    GameObject character;

    public bool PositionOnTerrain = true;

    /// <summary>
    /// Returns null without spawning if the prefab or spawn point is unassigned; DoPosition moves
    /// the character stored here, so it must run after instantiation.
    /// </summary>
    public GameObject Init()
    {
        if (CharacterGameObject != null && SpawnPos != null)
        {
            character = Instantiate(CharacterGameObject, SpawnPos.position, SpawnPos.rotation);

            if(PositionOnTerrain)
            {
                DoPosition();
            }

            return character;
        }
        else
        {
            return null;
        }
        
    }
    
    public void DoPosition()
    {
        Vector3 origin;
        origin = new Vector3(SpawnPos.position.x, SpawnPos.position.y + 2, SpawnPos.position.z);

        // Casting from two units above the spawn point, up to 100 units down, still finds ground
        // slightly above it; on a miss the character stays where it was instantiated.
        if (Physics.Raycast(origin, -Vector3.up, out hit, 100, LayerToTest))
        {
            if(offset != 0)
            {
                newPos = new Vector3(SpawnPos.position.x, hit.point.y + offset, SpawnPos.position.z);
            }
            else
            {
                newPos = new Vector3(SpawnPos.position.x, hit.point.y, SpawnPos.position.z);
            }
            
            character.transform.position = newPos;
        }
    }
}
