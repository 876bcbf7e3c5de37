/*
 * Event signature carrying a sender and the related InfoBase.
 */
namespace Vista.Controls
{
	public delegate void PropertyInfoHandler(object sender, InfoBase info);
}
