using System.Xml.Serialization;
using FenvoRix;

namespace Vista.Controller
{
}
