// Stand-in for the CW.Common namespace of an asset-store package that can't be had here: the
// scripts only name it in a using directive, so the namespace is all that is needed.
namespace CW.Common
{
}
