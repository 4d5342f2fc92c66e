// Stand-in for the SimpleJSON package: the scripts import SimpleJSON but call nothing in it, so the namespace is empty.
namespace SimpleJSON
{
}
