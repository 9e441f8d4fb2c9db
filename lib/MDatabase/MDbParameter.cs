/*
 * Immutable name-value pair; Database binds it to a SqlCommand, sending null as DBNull.
 */
namespace Com.ZenmeTro.MDatabase
{
    public class MDbParameter
    {
        public MDbParameter(string name, object value)
        {
            this.Name = name;
            this.Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
