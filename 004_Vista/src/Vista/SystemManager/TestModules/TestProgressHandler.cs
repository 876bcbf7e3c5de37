/*
 * Signature through which a SpiderTest passes its progress as an integer percentage.
 */
using Vista.SystemManager.Spider.TestModules;
namespace Vista.SystemManager.TestModules
{
    public delegate void TestProgressHandler(SpiderTest sender, int percentDone);
}
