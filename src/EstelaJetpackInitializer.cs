/*
 * On start, moves this object under the scene object named Chest.001 and resets its local position
 * and rotation to zero.
 */
using UnityEngine;

public class EstelaJetpackInitializer : MonoBehaviour
{

    #region Metodos principales

    void Start()
    {
        GameObject nodo = GameObject.Find("Chest.001");
        transform.parent = nodo.transform;
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    void Update()
    {

    }

    #endregion
}
