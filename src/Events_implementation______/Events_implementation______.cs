/*
 * Holds an empty class and an empty static method, tagged with an attribute type that declares no
 * members.
 */
namespace Events_implementation______
{
    [EventsProgramAttribute]
    public class Events_implementation______
    {
        public static void DoNothingSix()
        {
        }
    }

    public class EventsProgramAttribute : System.Attribute
    {
    }
}
