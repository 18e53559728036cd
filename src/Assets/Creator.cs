/*
 * Spawns 30 copies of spawnObject, one every 0.3 seconds, at random points over the area of
 * rangeObject's BoxCollider. Start caches the collider and then starts the coroutine, so
 * Return_RandomPosition must not run before Start. Every clone is parented to this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Creator : MonoBehaviour
{
    public GameObject rangeObject;
    public GameObject spawnObject;

    BoxCollider rangeCollider;
    int cnt = 30;
    // Start is called before the first frame update
    void Start()
    {
        rangeCollider = rangeObject.GetComponent<BoxCollider>();
        StartCoroutine(RandomRespawn_Coroutine());
    }

    Vector3 Return_RandomPosition()
    {
        Vector3 originPosition = rangeObject.transform.position;

        float range_X = rangeCollider.bounds.size.x;
        float range_Y = 0.5f;
        float range_Z = rangeCollider.bounds.size.z;

        // Keeps a 1-unit margin inside each half-width around rangeObject's position (not the
        // collider centre). For example, a 10-wide box gives x in [-4, 4], and y is always 0.5
        // above the origin.
        range_X = Random.Range((range_X / 2) * -1 + 1, range_X / 2-1);
        range_Z = Random.Range((range_Z / 2) * -1 + 1, range_Z / 2 - 1);

        Vector3 RandomPosition = new Vector3(range_X, range_Y, range_Z);
        Vector3 respawnPosition = originPosition + RandomPosition;
        return respawnPosition;
    }
    IEnumerator RandomRespawn_Coroutine()
    {
        while (cnt > 0)
        {
            yield return new WaitForSeconds(0.3f);
            GameObject clone = Instantiate(spawnObject, Return_RandomPosition(), Quaternion.identity);
            clone.transform.parent = gameObject.transform;

            cnt = cnt - 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
