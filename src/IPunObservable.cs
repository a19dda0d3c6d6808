/// <summary>
/// Implemented by components that write and read their state in a PhotonView's serialization.
/// </summary>
public interface IPunObservable
{
    /// <summary>
    /// Used for both writing and reading. The stream says which direction applies.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
