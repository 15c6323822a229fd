// Replaces the GameFramework / UnityGameFramework (UGF) framework's data tables: one tab-separated text file per
// row type, one DataRowBase per line. Written from the callers in src/, not from the framework's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameFramework;
using GameFramework.DataTable;

namespace GameFramework.DataTable
{
    public interface IDataTable<T> : IEnumerable<T>
    {
        T GetDataRow(int id);

        T[] GetAllDataRows();
    }
}

namespace UnityGameFramework.Runtime
{
    public abstract class DataRowBase
    {
        public abstract int Id { get; }

        public virtual bool ParseDataRow(string dataRowString, object userData)
        {
            return false;
        }
    }

    public sealed class DataTableComponent : GameFrameworkComponent
    {
        private readonly Dictionary<Type, object> m_DataTables = new Dictionary<Type, object>();

        /// <summary>
        /// Reads the table at once from its asset path (e.g. Assets/GameMain/DataTables/Shop.txt) under the
        /// program's folder; a later load of the same row type replaces it.
        /// </summary>
        public void LoadDataTable<T>(string dataTableName, string dataTableAssetName, LoadType loadType, int priority, object userData) where T : DataRowBase, new()
        {
            DataTable<T> dataTable = new DataTable<T>();
            foreach (string dataRowString in ResourceComponent.ReadDataLines(dataTableAssetName))
            {
                T dataRow = new T();
                if (!dataRow.ParseDataRow(dataRowString, userData))
                {
                    throw new Exception(Utility.Text.Format("Can not parse data row '{0}' of data table '{1}'.", dataRowString, dataTableName));
                }

                dataTable.Add(dataRow);
            }

            m_DataTables[typeof(T)] = dataTable;
        }

        /// <summary>
        /// Null while the table is not loaded.
        /// </summary>
        public IDataTable<T> GetDataTable<T>() where T : DataRowBase
        {
            m_DataTables.TryGetValue(typeof(T), out object dataTable);
            return (IDataTable<T>)dataTable;
        }

        private sealed class DataTable<T> : IDataTable<T> where T : DataRowBase
        {
            private readonly Dictionary<int, T> m_DataRows = new Dictionary<int, T>();

            public void Add(T dataRow)
            {
                m_DataRows.Add(dataRow.Id, dataRow);
            }

            public T GetDataRow(int id)
            {
                m_DataRows.TryGetValue(id, out T dataRow);
                return dataRow;
            }

            public T[] GetAllDataRows()
            {
                return m_DataRows.Values.ToArray();
            }

            public IEnumerator<T> GetEnumerator()
            {
                return m_DataRows.Values.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
