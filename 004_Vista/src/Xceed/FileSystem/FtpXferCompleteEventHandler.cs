namespace Xceed.FileSystem
{
}
