/*
 * Declares an empty class that serves as a parameter and field type.
 */
namespace UIGame
{
    public class Panel
    {
    }
}
