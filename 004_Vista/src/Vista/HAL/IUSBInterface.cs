using FenvoRix;
using Vista.IO.USB;

namespace Vista.HAL
{
}
