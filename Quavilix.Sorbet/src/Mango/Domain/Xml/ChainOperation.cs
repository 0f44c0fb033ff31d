/*
 * Chain operation kinds; no member has an initializer, so values run from NotSet at 0 to Start at
 * 14, and reordering members renumbers them.
 */
namespace Mango.Domain.Xml {
    using Mango.Domain;
    using System.Xml.Serialization;


    [System.SerializableAttribute()]
    public enum ChainOperation {
        NotSet,
        Calculate,
        Concatenate,
        ToBinary,
        Convert,
        Output,
        Split,
        OutputThenConvert,
        GenerateChainPrefix,
        Filter,
        ToColor,
        GenerateBitwiseTotal,
        GenerateValidationRule,
        OutputElapsedTime,
        Start,
    }
}
