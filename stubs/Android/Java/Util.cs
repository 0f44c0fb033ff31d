// Stands in for Mono.Android's Java.Util.UUID (the beacon proximity UUID of the Estimote packets).
namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        private readonly System.Guid _value;

        private UUID(System.Guid value)
        {
            _value = value;
        }

        public static UUID FromString(string name)
        {
            return new UUID(System.Guid.Parse(name));
        }

        /// <summary>Java's canonical form: lower-case hex in 8-4-4-4-12 groups.</summary>
        public override string ToString()
        {
            return _value.ToString("D");
        }
    }
}
