/*
 * A listener for slot-based state loads, saves and conflicts, where the conflict hook gets local
 * and server bytes and returns an array, plus a byte-transform delegate.
 */
using System;

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
        void OnStateLoaded(bool success, int slot, byte[] data);

        byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);

        void OnStateSaved(bool success, int slot);
    }

    /// <summary>
    /// Buffer encrypter.
    /// </summary>
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

}
