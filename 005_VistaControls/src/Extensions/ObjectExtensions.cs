namespace Vista.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>The value as T, or defaultValue when it is null or of another type.</summary>
        public static T CastOrDefault<T>(this object value, T defaultValue)
        {
            return value is T t ? t : defaultValue;
        }
    }
}
