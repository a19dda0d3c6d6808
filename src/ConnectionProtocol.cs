/// <summary>Options for how a client authenticates.</summary>
public enum AuthModeOption
{
    /// <summary>
    /// These numeric values identify each mode, so existing members must keep them.
    /// </summary>
    Auth = 0,
    AuthOnce = 1,
    AuthOnceWss = 2,
}

/// <summary>
/// Currently available encryption.
/// </summary>
public enum EncryptionMode
{
    /// <summary>
    /// Encrypts message payloads. Headers remain unencrypted.
    /// </summary>
    PayloadEncryption = 0,

    /// <summary>
    /// Encrypts whole datagram (business data and headers for operations).
    /// </summary>
    DatagramEncryption = 10,
}
