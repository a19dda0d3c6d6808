// disable "is declared but never used" warning
#pragma warning disable 0169
#pragma warning disable 0618

namespace ExitGames.Client.GUI
{
    /// <summary>
    /// Defines the possible types of gizmos that can be drawn.
    /// </summary>
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube,
    }
}

/// <summary>Connection states a client goes through.</summary>
public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}


/// <summary>Which parts of a Transform get synchronized.</summary>
public enum OnSerializeTransform
{
    /// <summary>
    /// Position and rotation can be synced alone or together. Scale is synced alone or only as part
    /// of All.
    /// </summary>
    OnlyPosition,

    OnlyRotation,

    OnlyScale,

    PositionAndRotation,
    /// <summary>
    /// All covers position, rotation and scale.
    /// </summary>
    All
}


/// <summary>Which parts of a Rigidbody get synchronized.</summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,

    OnlyAngularVelocity,

    /// <summary>
    /// All syncs both linear and angular velocity.
    /// </summary>
    All
}


/// <summary>
/// Options of how to synchronize a PhotonView.
/// </summary>
public enum ViewSynchronization
{
    /// <summary>
    /// Off sends no updates for the view.
    /// </summary>
    Off,

    /// <summary>
    /// Sent reliably, with only the values that changed since the last update.
    /// </summary>
    ReliableDeltaCompressed,

    /// <summary>
    /// Unreliable sends every update without resending. UnreliableOnChange stops sending while
    /// values stay unchanged.
    /// </summary>
    Unreliable,

    UnreliableOnChange
}


/// <summary>
///     Options to define how Ownership Transfer is handled per PhotonView.
/// </summary>
public enum OwnershipOption
{
    /// <summary>
    /// Ownership is fixed. Instantiated objects stick with their creator, Scene objects always belong to the Master Client.
    /// </summary>
    Fixed,

    /// <summary>
    /// Ownership can be taken away from the current owner who can't object.
    /// </summary>
    Takeover,

    /// <summary>
    /// Ownership can be requested but the current owner has to agree to give it up.
    /// </summary>
    Request
}


/// <summary>
/// Values rise with verbosity: ErrorsOnly 0, Informational 1, Full 2.
/// </summary>
public enum PhotonLogLevel
{
    /// <summary>Show only errors. Minimal output.</summary>
    ErrorsOnly,

    /// <summary>Logs some of the workflow, calls and results.</summary>
    Informational,

    /// <summary>Every available log call gets into the console/log. Only use for debugging.</summary>
    Full
}


/// <summary>
/// Defines which group of players receives an event.
/// </summary>
public enum ReceiverGroup : byte
{
    /// <summary>Each other player.</summary>
    Others,

    /// <summary>You and everyone else.</summary>
    All,

    /// <summary>Only the current master client.</summary>
    MasterClient,
}


/// <summary>
/// The type of server a client is connected to.
/// </summary>
public enum ServerConnection
{
    /// <summary>The Master Server.</summary>
    MasterServer,

    /// <summary>The Game Server.</summary>
    GameServer,

    /// <summary>The Name Server.</summary>
    NameServer
}


/// <summary>
/// Defines how a join operation behaves.
/// </summary>
public enum JoinMode : byte
{
    /// <summary>
    /// The regular join operation fails if the room is full or closed.
    /// </summary>
    Default = 0,

    /// <summary>
    /// Creates the room if it doesn't exist yet.
    /// </summary>
    CreateIfNotExists = 1,

    /// <summary>
    /// Joins the room or rejoins it as a returning player.
    /// </summary>
    JoinOrRejoin = 2,

    /// <summary>
    /// Only rejoins a room the player was already in.
    /// </summary>
    RejoinOnly = 3,
}


/// <summary>
/// The kind of operation used to get into a room.
/// </summary>
internal enum JoinType
{
    /// <summary>
    /// Explicit numbers keep each join type stable when members are added.
    /// </summary>
    CreateRoom = 0,
    JoinRoom = 1,
    JoinRandomRoom = 2,
    JoinOrCreateRoom = 3,
}

/// <summary>
/// Byte-backed with explicit numbers, so every value fits in one byte.
/// </summary>
public enum MatchmakingMode : byte
{
    /// <summary>
    /// Rooms are sorted by fill-degree. First we get rooms with 1 player, then 2, then 3, ...
    /// </summary>
    FillRoom = 0,

    /// <summary>
    /// Rooms are sorted by create-time and the oldest is joined (independent of fill degree).
    /// </summary>
    SerialMatching = 1,

    /// <summary>
    /// Rooms are sorted by random and one is randomly joined (independent of fill degree).
    /// </summary>
    RandomMatching = 2
}

/// <summary>
/// Value 1 is unused: Default is 0 and SqlLobby is 2.
/// </summary>
public enum LobbyType : byte
{
    /// <summary> This lobby is used unless another is defined. </summary>
    Default = 0,

    /// <summary> This lobby can have a SQL-like filter for matchmaking. </summary>
    SqlLobby = 2,

    /// <summary> This lobby does not send lists of games. It is only used for matchmaking. </summary>
    AsyncRandomLobby = 3,
}

/// <summary>Flags used for registering RegisterPropertyType.</summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
    /// <summary>
    /// Flags combine bitwise, so Game 1 | Actor 2 gives GameAndActor 3.
    /// </summary>
    None = 0,
    Game = 1,
    Actor = 2,
    GameAndActor = 3
}
