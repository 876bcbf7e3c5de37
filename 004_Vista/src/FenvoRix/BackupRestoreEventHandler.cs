/*
 * Delegate for backup or restore progress, giving a sender IPAddress, an Int32 progress and a
 * message.
 */
using System;
using System.Net;

namespace FenvoRix
{
    public delegate void BackupRestoreEventHandler(IPAddress sender, Int32 progress, String message);
}
