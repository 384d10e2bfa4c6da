// Part of the stand-in for the Entity Framework 6 provider for MySQL (see MySqlEFConfiguration.cs):
// writes the MySQL text of a command tree. Every relational step becomes its own derived table,
// named after the step's variable, and every constant becomes a parameter of the command.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    class MySqlSqlGenerator
    {
        private readonly MySqlCommand Command;

        /// <summary>
        /// The table alias that each variable of the tree stands for; a variable mapped to null is
        /// the target of an insert, update or delete, whose columns are named bare.
        /// </summary>
        private readonly Dictionary<string, string> Aliases = new Dictionary<string, string>();

        private int AliasCount = 0;

        public MySqlSqlGenerator(MySqlCommand command)
        {
            Command = command;
        }

        public string Generate(DbCommandTree commandTree)
        {
            switch (commandTree)
            {
                case DbQueryCommandTree query:
                    return Relational(query.Query);
                case DbInsertCommandTree insert:
                    return Insert(insert);
                case DbUpdateCommandTree update:
                    return Update(update);
                case DbDeleteCommandTree delete:
                    return Delete(delete);
            }
            throw new NotSupportedException(commandTree.CommandTreeKind.ToString());
        }

        #region Queries
        /// <summary>
        /// A query's outermost step is a projection, whose columns come in the order Entity
        /// Framework reads them in.
        /// </summary>
        private string Relational(DbExpression expression)
        {
            switch (expression)
            {
                case DbProjectExpression project:
                    string from = From(project.Input.Expression, project.Input.VariableName);
                    return "SELECT " + Projection(project.Projection) + " FROM " + from;
                case DbFilterExpression filter:
                    return "SELECT * FROM " + From(filter.Input.Expression, filter.Input.VariableName) + " WHERE " + Scalar(filter.Predicate);
                case DbLimitExpression limit:
                    return "SELECT * FROM " + From(limit.Argument, NewAlias()) + " LIMIT " + Scalar(limit.Limit);
                case DbDistinctExpression distinct:
                    return "SELECT DISTINCT * FROM " + From(distinct.Argument, NewAlias());
                case DbGroupByExpression groupBy:
                    return GroupBy(groupBy);
            }
            // Sorts, joins, skips and other relational steps throw here, unlike the MySQL provider
            // for Entity Framework, which writes SQL for them.
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        private string From(DbExpression input, string variableName)
        {
            Aliases[variableName] = Quote(variableName);
            string source = input is DbScanExpression scan ? Table(scan) : "(" + Relational(input) + ")";
            return source + " AS " + Quote(variableName);
        }

        private string Projection(DbExpression projection)
        {
            if (projection is DbNewInstanceExpression row)
            {
                RowType rowType = (RowType)row.ResultType.EdmType;
                return string.Join(", ", row.Arguments.Select((argument, i) => Scalar(argument) + " AS " + Quote(rowType.Properties[i].Name)));
            }
            throw new NotSupportedException(projection.ExpressionKind.ToString());
        }

        /// <summary>
        /// Keys and aggregates read the same input row: the group variable is an alias of the
        /// input variable. Without keys the aggregates run over the whole input, as one row.
        /// </summary>
        private string GroupBy(DbGroupByExpression groupBy)
        {
            string from = From(groupBy.Input.Expression, groupBy.Input.VariableName);
            Aliases[groupBy.Input.GroupVariableName] = Quote(groupBy.Input.VariableName);
            RowType row = (RowType)((CollectionType)groupBy.ResultType.EdmType).TypeUsage.EdmType;
            List<string> keys = groupBy.Keys.Select(Scalar).ToList();
            List<string> columns = keys.Concat(groupBy.Aggregates.Select(Aggregate))
                .Select((column, i) => column + " AS " + Quote(row.Properties[i].Name)).ToList();
            return "SELECT " + string.Join(", ", columns) + " FROM " + from
                + (keys.Count > 0 ? " GROUP BY " + string.Join(", ", keys) : "");
        }

        private string Aggregate(DbAggregate aggregate)
        {
            if (aggregate is DbFunctionAggregate function)
            {
                return function.Function.Name.ToUpperInvariant() + "(" + (function.Distinct ? "DISTINCT " : "") + string.Join(", ", function.Arguments.Select(Scalar)) + ")";
            }
            throw new NotSupportedException(aggregate.GetType().Name);
        }
        #endregion

        #region Values
        private string Scalar(DbExpression expression)
        {
            switch (expression)
            {
                case DbPropertyExpression property when property.Instance is DbVariableReferenceExpression variable:
                    string alias = Aliases[variable.VariableName];
                    return (alias == null ? "" : alias + ".") + Quote(property.Property.Name);
                case DbConstantExpression constant:
                    return Parameter(constant.Value);
                case DbParameterReferenceExpression parameter:
                    return "@" + parameter.ParameterName;
                case DbNullExpression _:
                    return "NULL";
                case DbComparisonExpression comparison:
                    return "(" + Scalar(comparison.Left) + " " + Operator(comparison.ExpressionKind) + " " + Scalar(comparison.Right) + ")";
                case DbAndExpression and:
                    return "(" + Scalar(and.Left) + " AND " + Scalar(and.Right) + ")";
                case DbOrExpression or:
                    return "(" + Scalar(or.Left) + " OR " + Scalar(or.Right) + ")";
                case DbIsNullExpression isNull:
                    return "(" + Scalar(isNull.Argument) + " IS NULL)";
                case DbCastExpression cast when ((PrimitiveType)cast.ResultType.EdmType).PrimitiveTypeKind == PrimitiveTypeKind.String:
                    return "CAST(" + Scalar(cast.Argument) + " AS CHAR)";
            }
            // Arithmetic, function calls, LIKE and casts to types other than text throw here; the
            // MySQL provider for Entity Framework writes SQL for these.
            throw new NotSupportedException(expression.ExpressionKind.ToString());
        }

        private static string Operator(DbExpressionKind kind)
        {
            switch (kind)
            {
                case DbExpressionKind.Equals: return "=";
                case DbExpressionKind.NotEquals: return "<>";
                case DbExpressionKind.LessThan: return "<";
                case DbExpressionKind.LessThanOrEquals: return "<=";
                case DbExpressionKind.GreaterThan: return ">";
                case DbExpressionKind.GreaterThanOrEquals: return ">=";
            }
            throw new NotSupportedException(kind.ToString());
        }

        private string Parameter(object value)
        {
            string name = "@c" + Command.Parameters.Count;
            Command.Parameters.AddWithValue(name, value);
            return name;
        }
        #endregion

        #region Changes
        /// <summary>
        /// An insert that has values to return selects them from the new row: a key column given
        /// a value is matched on it, an auto-increment key on LAST_INSERT_ID().
        /// </summary>
        private string Insert(DbInsertCommandTree insert)
        {
            DbScanExpression target = (DbScanExpression)insert.Target.Expression;
            Aliases[insert.Target.VariableName] = null;
            var values = insert.SetClauses.Cast<DbSetClause>().ToDictionary(c => ((DbPropertyExpression)c.Property).Property.Name, c => Scalar(c.Value));
            string sql = "INSERT INTO " + Table(target) + " (" + string.Join(", ", values.Keys.Select(Quote)) + ") VALUES (" + string.Join(", ", values.Values) + ")";
            if (insert.Returning != null)
            {
                var keys = target.Target.ElementType.KeyMembers.Select(k => Quote(k.Name) + " = " + (values.ContainsKey(k.Name) ? values[k.Name] : "LAST_INSERT_ID()"));
                sql += "; SELECT " + Projection(insert.Returning) + " FROM " + Table(target) + " WHERE ROW_COUNT() > 0 AND " + string.Join(" AND ", keys);
            }
            return sql;
        }

        private string Update(DbUpdateCommandTree update)
        {
            if (update.Returning != null)
            {
                throw new NotSupportedException("UPDATE with returned values");
            }
            Aliases[update.Target.VariableName] = null;
            var sets = update.SetClauses.Cast<DbSetClause>().Select(c => Scalar(c.Property) + " = " + Scalar(c.Value));
            return "UPDATE " + Table((DbScanExpression)update.Target.Expression) + " SET " + string.Join(", ", sets) + " WHERE " + Scalar(update.Predicate);
        }

        private string Delete(DbDeleteCommandTree delete)
        {
            Aliases[delete.Target.VariableName] = null;
            return "DELETE FROM " + Table((DbScanExpression)delete.Target.Expression) + " WHERE " + Scalar(delete.Predicate);
        }
        #endregion

        #region Names
        /// <summary>
        /// Tables are named without their schema: the database of the connection holds them all.
        /// </summary>
        private static string Table(DbScanExpression scan)
        {
            return Quote(scan.Target.Table ?? scan.Target.Name);
        }

        private static string Quote(string name)
        {
            return "`" + name + "`";
        }

        private string NewAlias()
        {
            return "_t" + ++AliasCount;
        }
        #endregion
    }
}
