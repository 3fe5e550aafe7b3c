/*
 * Declares a two-way mapping between master list items and target list items.
 */
namespace Teldetix.Ntable.MainWizard
{
    internal interface IListItemConverter
    {
        object Convert(object masterListItem);
        object ConvertBack(object targetListItem);
    }
}
