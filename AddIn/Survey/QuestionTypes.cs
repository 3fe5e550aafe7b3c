/*
 * Question kinds with implicit values, from Single 0 to Open 3.
 */
namespace Teldetix.Survey
{
    public enum QuestionTypes
    {
        Single,
        Battery,
        Multiple,
        Open
    }
}
