namespace com.adjust.sdk
{
    // This define the tags that can be used in Json 
    // NOTE! These have to sync with the values in unity's JsonSerializer
    public enum JSONBinaryTag
    {
        /// <summary>
        /// These numeric values are used as tags in the JSON data, so they must not be renumbered.
        /// </summary>
        Array = 1,
        Class = 2,
        Value = 3,
        IntValue = 4,
        DoubleValue = 5,
        BoolValue = 6,
        FloatValue = 7
    }
}
