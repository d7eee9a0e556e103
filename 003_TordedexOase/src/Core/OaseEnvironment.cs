/*
 * Lists the environments a context can report. The numbers are explicit so that casts and stored
 * values stay fixed.
 */
namespace Tordedex.Oase.Core
{
    public enum OaseEnvironment
    {
        Local = 0,
        Development = 1,
        Testing = 2,
        Beta = 3,
        Staging = 4,
        Production = 5
    }
}
