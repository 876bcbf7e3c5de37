/*
 * Declares RxStatus, a callback that takes one address string.
 */
using System.Net.Sockets;
using Vista.Diagnostics;

namespace Vista.Controller.Net
{
    public delegate void RxStatus(string address);
}
