using System.Xml.Serialization;
using System.Xml.Schema;
using FenvoRix;

namespace Vista.Controller
{
}
