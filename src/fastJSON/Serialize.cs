namespace fastJSON
{
    /// <summary>
    /// This delegate is for using fastJSON outside the library - just implement this to serialize your custom types
    /// </summary>
    public delegate string Serialize(object data);

    /// <summary>
    /// This delegate is for using fastjson outside the library - just implement this to deserialize into your custom types
    /// </summary>
    public delegate object Deserialize(string data);
}
