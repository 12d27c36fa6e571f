/*
 * Turns the public properties of an object into a list of named column values and renders that
 * list as parameterized INSERT, UPDATE or INSERT OR REPLACE statements. A Prepare method reads
 * every property by reflection into TableColumn entries. It can also flag key and ignored
 * properties through the attribute types in ScriptGeneratorSettings. Chained calls then narrow the
 * columns or change which ones are primary before a To...Command method reads the list. Filtering
 * calls replace the column list, while key calls edit the existing entries in place.
 */
using TELNORO.Common.Utilities.Extension;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class ScriptGenerator : IEnumerable<ScriptGenerator.TableColumn>
    {
        /// <summary>
        /// 
        /// </summary>
        public string TableName { get; }
        /// <summary>
        /// 
        /// </summary>
        public IEnumerable<string> ColumnNames { get => _TableColumns.Select(x => x.Name); }
        /// <summary>
        /// 
        /// </summary>
        public IEnumerable<object> ColumnValues { get => _TableColumns.Select(x => x.Value); }
        /// <summary>
        /// 
        /// </summary>
        private protected List<TableColumn> _TableColumns = new List<TableColumn>();
        /// <summary>
        /// 
        /// </summary>
        /// <param name="table_name"></param>
        protected ScriptGenerator(string table_name)
        {
            // Stored once; every command text puts it in unquoted, and the generic subclass's
            // parameterless constructor supplies the TSource type name.
            this.TableName = table_name;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="columns"></param>
        /// <returns></returns>
        public ScriptGenerator Select(params string[] columns)
        {
            // Keeps the columns whose Name is among the arguments, in the list's own order rather
            // than the argument order. Matching is case-sensitive, unknown names are ignored, and
            // an empty argument list leaves no columns. Because a new list is built each time, a
            // second Select narrows the result further.
            _TableColumns = _TableColumns.Where(x => columns.Contains(x.Name)).ToList();
            // Returning this lets calls chain, e.g. Prepare(user).Select("Id",
            // "Name").SetPK("Id").ToUpdateCommand().
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="cols"></param>
        /// <returns></returns>
        public ScriptGenerator Remove(params string[] cols)
        {
            // The inverse of Select: drops every column named in the arguments and keeps the rest
            // in order; names that match nothing are ignored.
            _TableColumns = _TableColumns.Where(x => !cols.Contains(x.Name)).ToList();
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="cols"></param>
        /// <returns></returns>
        public ScriptGenerator SetPK(params string[] cols)
        {
            // Assigns the flag on every column, so columns not named lose any primary status given
            // earlier, including status read from the key attribute by Prepare.
            _TableColumns.ForEach(x => x.IsPrimary = cols.Contains(x.Name));
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="pks"></param>
        /// <returns></returns>
        public ScriptGenerator AddPK(params string[] pks)
        {
            // Unlike SetPK, this only sets the flag on the named columns and leaves all others as
            // they are, so several calls add up.
            _TableColumns
                .Where(x => pks.Contains(x.Name))
                .ForEach(x1 => x1.IsPrimary = true);
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public ScriptGenerator RemoveIgnoredAttributes()
        {
            // IsIgnoreAttribute is set only by the Prepare overloads that take settings; after the
            // other overloads every flag is false and nothing is removed.
            _TableColumns = _TableColumns.Where(x => !x.IsIgnoreAttribute).ToList();
            return this;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual ScriptCommand ToInsertCommand()
        {
            // E.g. table User with columns Id and Name gives INSERT INTO User (Id, Name) VALUES
            // (@Id, @Name); primary flags play no part here.
            var str_query = "INSERT INTO " + TableName +
                " (" + _TableColumns.Select(x => x.Name).Join(", ") +
                ") VALUES (" + _TableColumns.Select(x => "@" + x.Name).Join(", ") + ")";
            // Each parameter name is the column name with @ in front, matching the placeholders
            // above. The sequence is deferred over the current list object. The filtering methods
            // assign a new list instead of editing this one, so they do not change it afterwards.
            var _Parameters = _TableColumns.Select(x => new KeyValuePair<string, object>("@" + x.Name, x.Value));
            return new ScriptCommand(str_query, _Parameters);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual ScriptCommand ToUpdateCommand()
        {
            // Primary columns go only into WHERE and the rest only into SET, so the split follows
            // the IsPrimary flags set by Prepare, SetPK or AddPK.
            var _pks = _TableColumns.Where(x => x.IsPrimary);
            // E.g. Id primary and Name not gives UPDATE User SET Name = @Name WHERE Id = @Id;
            // several keys are joined with AND.
            var str_query = "UPDATE " + TableName +
                " SET " + _TableColumns.Where(x => !x.IsPrimary).Select(x => x.Name + " = @" + x.Name).Join(", ") +
                " WHERE " + _pks.Select(x => x.Name + " = @" + x.Name).Join(" AND ");
            // All columns, keys included, become parameters, so both the SET and the WHERE
            // placeholders have values.
            var _Parameters = _TableColumns.Select(x => new KeyValuePair<string, object>("@" + x.Name, x.Value));
            return new ScriptCommand(str_query, _Parameters);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public virtual ScriptCommand ToInsertOrUpdateCommand()
        {
            // Uses the SQLite INSERT OR REPLACE form, where a row that conflicts on a unique or
            // primary key is replaced. Columns and parameters are built as in ToInsertCommand, and
            // primary flags are not used.
            var str_query = "INSERT OR REPLACE INTO " + TableName +
                " (" + _TableColumns.Select(x => x.Name).Join(", ") +
                ") VALUES (" + _TableColumns.Select(x => "@" + x.Name).Join(", ") + ")";
            var _Parameters = _TableColumns.Select(x => new KeyValuePair<string, object>("@" + x.Name, x.Value));
            return new ScriptCommand(str_query, _Parameters);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<TableColumn> GetEnumerator() => _TableColumns.GetEnumerator();
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static ScriptGenerator<TSource> Prepare<TSource>(TSource source)
        {
            // source.GetType() takes the runtime type, so all properties of a derived object are
            // read. The table name comes from the static TSource through the parameterless
            // constructor, e.g. Prepare<User>(user) names the table User. A null source throws
            // NullReferenceException. Values are read now, so reassigning a property of source
            // afterwards does not change the columns.
            return new ScriptGenerator<TSource>()
            {
                _TableColumns = source.GetType().GetProperties()
                    .Select(x => new TableColumn(x.Name, x.GetValue(source))).ToList()
            };
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static ScriptGenerator<TSource> Prepare<TSource>(TSource source, ScriptGeneratorSettings settings)
        {
            // Reads the properties the same way. Each column's IsPrimary and IsIgnoreAttribute
            // come from HasAttribute checks against the settings' KeyAttributeType and
            // IgnoreAttributeType. RemoveIgnoredAttributes and ToUpdateCommand can then act on
            // them without further calls.
            return new ScriptGenerator<TSource>()
            {
                _TableColumns = source.GetType().GetProperties()
                        .Select(x => new TableColumn(
                            x.Name,
                            x.GetValue(source),
                            x.HasAttribute(settings.KeyAttributeType),
                            x.HasAttribute(settings.IgnoreAttributeType)
                        ))
                        .ToList()
            };
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="table_name"></param>
        /// <returns></returns>
        public static ScriptGenerator<TSource> Prepare<TSource>(TSource source, string table_name)
        {
            // Same as the first overload, but uses the given table name instead of the TSource
            // type name.
            return new ScriptGenerator<TSource>(table_name)
            {
                _TableColumns = source.GetType().GetProperties()
                    .Select(x => new TableColumn(x.Name, x.GetValue(source))).ToList()
            };
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="source"></param>
        /// <param name="table_name"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public static ScriptGenerator<TSource> Prepare<TSource>(TSource source, string table_name, ScriptGeneratorSettings settings)
        {
            // Combines the explicit table name with the attribute-based flags of the settings
            // overload.
            return new ScriptGenerator<TSource>(table_name)
            {
                _TableColumns = source.GetType().GetProperties()
                        .Select(x => new TableColumn(
                            x.Name,
                            x.GetValue(source),
                            x.HasAttribute(settings.KeyAttributeType),
                            x.HasAttribute(settings.IgnoreAttributeType)
                        ))
                        .ToList()
            };
        }

        /// <summary>
        /// 
        /// </summary>
        public sealed class TableColumn
        {
            /// <summary>
            /// 
            /// </summary>
            public string Name { get; internal set; }
            /// <summary>
            /// 
            /// </summary>
            public object Value { get; internal set; }
            /// <summary>
            /// 
            /// </summary>
            public bool IsPrimary { get; internal set; }
            /// <summary>
            /// 
            /// </summary>
            public bool IsIgnoreAttribute { get; internal set; }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="name"></param>
            /// <param name="value"></param>
            internal TableColumn(string name, object value)
            {
                // The constructors are internal, so outside this assembly columns come only from
                // Prepare; this form leaves both flags false.
                this.Name = name;
                this.Value = value;
            }
            /// <summary>
            /// 
            /// </summary>
            /// <param name="name"></param>
            /// <param name="value"></param>
            /// <param name="is_primary"></param>
            /// <param name="ignorable"></param>
            internal TableColumn(string name, object value, bool is_primary, bool ignorable)
            {
                this.Name = name;
                this.Value = value;
                this.IsPrimary = is_primary;
                this.IsIgnoreAttribute = ignorable;
            }
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <typeparam name="TSource"></typeparam>
    public class ScriptGenerator<TSource> : ScriptGenerator
    {
        /// <summary>
        /// 
        /// </summary>
        public ScriptGenerator() : base(typeof(TSource).Name) { }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="table_name"></param>
        public ScriptGenerator(string table_name) : base(table_name) { }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> Select(params Expression<Func<TSource, object>>[] properties)
        {
            // The base method returns ScriptGenerator, so this wrapper discards that result and
            // returns this typed instance, keeping the expression overloads available further down
            // the chain.
            base.Select(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> Select(Expression<Func<TSource, object[]>> properties)
        {
            base.Select(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public ScriptGenerator<TSource> Select(Expression<Func<TSource, object>> properties)
        {
            // ToArray turns the names taken from the expression into the string[] that base.Select
            // expects; the array overloads pass their result without it.
            base.Select(properties.GetPropertiesName().ToArray());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> Remove(params Expression<Func<TSource, object>>[] properties)
        {
            base.Remove(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> Remove(Expression<Func<TSource, object[]>> properties)
        {
            base.Remove(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public ScriptGenerator<TSource> Remove(Expression<Func<TSource, object>> properties)
        {
            // Uses the same conversion as the single-expression Select, but passes the names to
            // base.Remove.
            base.Remove(properties.GetPropertiesName().ToArray());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> SetPK(params Expression<Func<TSource, object>>[] properties)
        {
            base.SetPK(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> SetPK(Expression<Func<TSource, object[]>> properties)
        {
            base.SetPK(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public ScriptGenerator<TSource> SetPK(Expression<Func<TSource, object>> properties)
        {
            // Replaces all primary flags like the string SetPK does, so only the properties named
            // in this expression remain keys.
            base.SetPK(properties.GetPropertiesName().ToArray());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> AddPKs(params Expression<Func<TSource, object>>[] properties)
        {
            AddPK(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        [Obsolete]
        public ScriptGenerator<TSource> AddPKs(Expression<Func<TSource, object[]>> properties)
        {
            AddPK(properties.GetPropertiesName());
            return this;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        public ScriptGenerator<TSource> AddPKs(Expression<Func<TSource, object>> properties)
        {
            // Calls the string AddPK, so keys set by earlier calls or by the key attribute stay
            // set.
            AddPK(properties.GetPropertiesName().ToArray());
            return this;
        }
    }

    /// <summary>
    /// 
    /// </summary>
    public class ScriptGeneratorSettings
    {
        /// <summary>
        /// 
        /// </summary>
        public Type KeyAttributeType { get; }
        /// <summary>
        /// 
        /// </summary>
        public Type IgnoreAttributeType { get; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="key_type"></param>
        /// <param name="ignore_type"></param>
        public ScriptGeneratorSettings(Type key_type, Type ignore_type)
        {
            // Both types are stored as given; the settings overloads of Prepare pass them to
            // HasAttribute for every property.
            KeyAttributeType = key_type;
            IgnoreAttributeType = ignore_type;
        }
    }
}
