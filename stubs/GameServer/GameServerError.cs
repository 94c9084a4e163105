// The stand-in for the game's server: a request it refuses; the answer is {"error": Key}, a locale
// key that the client shows as a message.
using System;

internal class GameServerError : Exception
{
    public readonly string Key;

    public GameServerError(string key) : base(key)
    {
        Key = key;
    }
}
