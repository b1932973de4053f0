using System.Runtime.CompilerServices;

namespace AEWrapper
{
    partial class AEUtil
    {
    }
}
