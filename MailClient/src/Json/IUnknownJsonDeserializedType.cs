using System.Collections.Generic;
using System.Text.Json;

namespace MailClient.Json
{
    /// <summary>
    /// Stands for JSON of a type this build doesn't know: the type's name and every other property
    /// as it was read, so that it is written back unchanged.
    /// </summary>
    public interface IUnknownJsonDeserializedType
    {
        string OriginalTypeName { get; set; }

        Dictionary<string, JsonElement> AdditionalProperties { get; set; }
    }
}
