/*
 * An empty class with an empty static method, tagged by a member-less attribute.
 */
namespace Events
{
    [EventsAttribute]
    public class Events
    {
        public static void DoNothingFive()
        {
        }
    }

    public class EventsAttribute : System.Attribute
    {
    }
}
