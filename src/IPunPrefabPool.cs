using UnityEngine;

/// <summary>
/// This interface defines a pool to use when these methods are implemented
/// in a class that is registered with PhotonNetwork.PrefabPool.
/// </summary>
public interface IPunPrefabPool
{
    /// <summary>
    /// prefabId is the name passed when a networked object is instantiated.
    /// </summary>
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);

    /// <summary>
    /// Receives objects the network removes, so the pool can reuse them.
    /// </summary>
    void Destroy(GameObject gameObject);
}
