using System;
using UnityEngine;

/// <summary>
/// Runs the commands the game's server may attach to a reply (game/user-map, result posts...)
/// before the caller goes on with the reply. Callers wait until onComplete is called; the return
/// value tells whether the reply carried a command (its own UI is then showing).
/// The scripts here hold no command format, so a reply is handled as carrying none: onComplete is
/// called at once and false returned.
/// </summary>
public class ServerCommandHandler : Singleton<ServerCommandHandler>
{
    public bool HandleServerCommand(string responseJson, Action onComplete)
    {
        if (onComplete != null)
        {
            onComplete();
        }
        return false;
    }
}
