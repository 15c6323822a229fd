/*
 * A shortcut on DataTableComponent that returns the loaded DRCharactor table, exactly as
 * GetDataTable<DRCharactor>() does.
 */
using GameFramework.DataTable;
using UnityGameFramework.Runtime;

namespace Restaurant
{
    public static class DataTableExtension
    {
        public static IDataTable<DRCharactor> GetCharactors(this DataTableComponent dataTableComponent)
        {
            return dataTableComponent.GetDataTable<DRCharactor>();
        }
    }
}
