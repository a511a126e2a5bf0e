/*
 * Serializable container holding a username string and a password string.
 */
using UnityEngine;

/// <summary>
/// Lets Unity's serializers include this class's public fields.
/// </summary>
[System.Serializable]
public class JsonFormat {
    public string username;
    public string password;
}
