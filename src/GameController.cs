/*
 * Spawns customer prefabs under map at a fixed local position and gives each one a path built from
 * the local positions of pointObjs. MakeCustomer repeats this every half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public GameObject prefabCustomer;
    public Map map;

    public List<GameObject> pointObjs;

    // Start is called before the first frame update
    void Start()
    {

    }


    private void AddCustomer()
    {
        Vector3 pos = new Vector3(13.444f, 0.2f, -7.746f);


        GameObject go = Instantiate(prefabCustomer, map.transform);
        go.transform.localPosition = pos;

        List<Vector3> path = new List<Vector3>();
        // With no point objects, the customer keeps the path its prefab already carries.
        if (pointObjs.Count > 0)
        {
            foreach (GameObject pointObj in pointObjs)
            {
                path.Add(pointObj.transform.localPosition);
            }

            go.GetComponent<Customer>().path = path;
        }
    }

    IEnumerator MakeCustomer()
    {
        while (true)
        {
            AddCustomer();
            yield return new WaitForSeconds(0.5f);
        }
    }
}
