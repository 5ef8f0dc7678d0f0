/*
 * Reads game data rows as typed objects. Each object is created with new T() and filled by
 * InitWithAttributes from a column-to-value map. GetById and GetAllInfos read the in-memory tables
 * loaded by DBListManager.Init and keep their results in static caches. They therefore do not see
 * rows added later, and they return null until that load has run. The condition and SQL methods
 * query DBManager on every call and cache nothing. The caches are static members of a generic
 * class, so each T gets its own pair of dictionaries.
 */
using System;
using System.Collections.Generic;
using FrameWork;

namespace Outset {
    public class DAO<T> where T :SqlDataBase, new(){

        public static T GetById(int id)
        {
            // These starting values are only placeholders: TryGetValue overwrites both, and obj
            // becomes null when the id is missing.
            Dictionary<int, T> dict = new Dictionary<int, T>();
            T obj = new T();
            // The table is found by T's simple class name, so GetById only works where the class
            // name matches the table name.
            TableTDDictionary.TryGetValue(typeof(T).Name, out dict);
            if (dict != null)
            {
                dict.TryGetValue(id, out obj);
                return obj;
            }
            dict = new Dictionary<int, T>();
            List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
            DBListManager.GameDataObjct.TryGetValue(typeof(T).Name, out list);
            if (list == null)
            {
                return null;
            }
            
            //填充所属表中的对象
            for(int i= 0;i<list.Count;i++)
            {
               
                T ent = new T();
                ent.InitWithAttributes(list[i]);
                // Every row needs an "id" column that converts to int. When an id repeats, the
                // later row is logged and dropped, and the first row is kept.
                if (!dict.ContainsKey(Convert.ToInt32(list[i]["id"])))
                {
                    dict.Add(Convert.ToInt32(list[i]["id"]), ent);
                }
                else
                {
                    Debug.LogError("SameKey:" + Convert.ToInt32(list[i]["id"]));
                }
            }
            // The table is cached only after it has been built. A missing table returns null above
            // and is tried again on the next call.
            TableTDDictionary.Add(typeof(T).Name, dict);
            dict.TryGetValue(id,out obj);
            return obj;
        }

        static Dictionary<string, Dictionary<int, T>> TableTDDictionary = new Dictionary<string, Dictionary<int, T>>();

        public static List<T> GetAllInfos(string tableName)
        {
            List<T> list = new List<T>();
            // This cache is keyed by the tableName argument, not by T, so one T can be cached
            // under several table names.
            TableListDic.TryGetValue(tableName,out list);
            if (list != null)
            {
                // A cache hit returns a new list that holds the same T instances. The first load,
                // further down, returns the cached list itself.
                List<T> modelList = new List<T>();
                for (int i = 0; i < list.Count; i++){
                    modelList.Add(list[i] );
                }
                return modelList;
            }
            list = new List<T>();
            List<Dictionary<string, object>> dictList = new List<Dictionary<string, object>>();
            DBListManager.GameDataObjct.TryGetValue(tableName,out dictList);
            if (dictList == null)
            {
                return null;
            }
            for (int i = 0; i < dictList.Count; i++)
            {           
                T ent = new T();
                ent.InitWithAttributes(dictList[i]);
                list.Add(ent);
            }
            TableListDic.Add(tableName,list);
            return list;
        }
        
        public static T GetInfoWithCondition(string tableName, params object[] options)
        {
            // Options alternate column and value. For example ("id", 5, "type", 2) builds "id=5
            // and type=2". Each value is inserted with ToString and without quotes.
            Assert.Be(options.Length % 2 == 0, "[DAO GetInfoFromTable] options error.");

            string conditionsStr = string.Empty;
            for (int i = 0; i < options.Length; i += 2)
            {
                if (i != 0)
                {
                    conditionsStr += " and ";
                }
                conditionsStr += options[i] + "=" + options[i + 1];
            }

            string sql = string.Format("select * from {0} where {1}", tableName, conditionsStr);
            // Gives only the first matching row, or null when no row matches.
            T obj = GetInfoWithSql(sql);
            return obj;
        }
               
        public static List<T> GetInfosWithCondition(string tableName, params object[] options)
        {
            Assert.Be(options.Length % 2 == 0, "[DAO GetInfoFromTable] options error.");

            string conditionsStr = string.Empty;
            for (int i = 0; i < options.Length; i += 2)
            {
                if (i != 0)
                {
                    conditionsStr += " and ";
                }
                conditionsStr += options[i] + "=" + options[i + 1];
            }

            string sql = string.Format("select * from {0} where {1}", tableName, conditionsStr);
            List<T> objs = GetInfosWithSql(sql);
            return objs;
        }

        
        public static T GetInfoWithSql(string sql)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");

            var list = Singleton<DBManager>.Instance.execute(sql);

            // An empty result gives null rather than an empty object.
            if (list.Count == 0)
            {
                return null;
            }

            T model = new T();
            model.InitWithAttributes(list[0]);
            return model;
        }
        
        public static List<T> GetInfosWithSql(string sql)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");

            var list = Singleton<DBManager>.Instance.execute(sql);

            // When no row matches, this returns null rather than an empty list.
            // GetInfosWithSqlPrepare returns an empty list in the same case.
            if (list.Count == 0)
            {
                return null;
            }

            List<T> models = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                T obj = new T();
                obj.InitWithAttributes(list[i]);
                models.Add(obj);
            }
            return models;
        }
        
        public static T GetInfoWithSqlPrepare(string sql, params object[] options)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");

            // The options go to the DBManager.execute overload together with the sql, instead of
            // being built into the string.
            var list = Singleton<DBManager>.Instance.execute(sql, options);

            if (list.Count == 0)
            {
                return null;
            }

            T model = new T();
            model.InitWithAttributes(list[0]);
            return model;
        }
        
        public static List<T> GetInfosWithSqlPrepare(string sql, params object[] options)
        {
            Assert.Be(!string.IsNullOrEmpty(sql), "[DAO GetInfoWithSql] sql cant be null or empty");

            var list = Singleton<DBManager>.Instance.execute(sql, options);
            List<T> models = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                T obj = new T();
                obj.InitWithAttributes(list[i]);
                models.Add(obj);
            }
            return models;
        }
        static Dictionary<string,List<T> > TableListDic = new Dictionary<string, List<T>>();
    }
}
