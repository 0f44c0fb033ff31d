// Stands in for Mono.Android's Android.Runtime.GeneratedEnumAttribute, the marker the binding puts
// on parameters that carry a Java int constant as a C# enum.
namespace Android.Runtime
{
    [System.AttributeUsage(System.AttributeTargets.Parameter | System.AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : System.Attribute
    {
    }
}
