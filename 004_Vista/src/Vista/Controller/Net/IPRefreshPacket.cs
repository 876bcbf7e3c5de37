using System.Net.Sockets;

/***********************
 *  Vista Controller Network Packet
 * 
 * 
 ***********************/
namespace Vista.Controller.Net
{
}
