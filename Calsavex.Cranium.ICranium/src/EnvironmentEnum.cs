/*
 * Type of IModule.Environment; it declares no named members, only its default 0.
 */
namespace Calsavex.Cranium.ICranium
{
    public enum EnvironmentEnum
    {
    }
}
