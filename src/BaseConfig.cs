namespace Obsalin
{
    public class BaseConfig<T> where T : new()
    {
        /// <summary>
        /// One shared instance per type; assigning Current replaces it for every later reader.
        /// </summary>
        public static T Current { get; set; } = new T();
    }
}
