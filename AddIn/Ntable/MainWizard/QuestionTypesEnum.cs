/*
 * Lists the question kinds; None is zero, so it is the default value.
 */
namespace Teldetix.Ntable.MainWizard
{
    public enum QuestionTypesEnum
    {
        None = 0,
        Regular = 1,
        Battery = 2,
        Multiple = 3,
        Open = 4,
    }
}
