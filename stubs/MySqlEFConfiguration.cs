// Stand-in for MySql.Data.Entity.MySqlEFConfiguration, the Entity Framework 6 provider for MySQL,
// which no package registry here serves. It registers MySql.Data's own client factory under the
// invariant name MySql.Data.MySqlClient, with provider services that turn Entity Framework's
// command trees into MySQL SQL (MySqlSqlGenerator) and a provider manifest for the store types
// the program's models use. It covers what the program's queries produce, and no more.
using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Xml;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    public class MySqlEFConfiguration : DbConfiguration
    {
        public const string ProviderInvariantName = "MySql.Data.MySqlClient";

        public MySqlEFConfiguration()
        {
            SetProviderFactory(ProviderInvariantName, MySqlClientFactory.Instance);
            SetProviderServices(ProviderInvariantName, MySqlProviderServices.Instance);
        }
    }

    /// <summary>
    /// Builds commands for command trees: the SQL text with every value as a parameter, and the
    /// parameters that Entity Framework fills in by name.
    /// </summary>
    class MySqlProviderServices : DbProviderServices
    {
        public static readonly MySqlProviderServices Instance = new MySqlProviderServices();

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            MySqlCommand command = new MySqlCommand();
            command.CommandText = new MySqlSqlGenerator(command).Generate(commandTree);
            foreach (var parameter in commandTree.Parameters)
            {
                command.Parameters.Add(new MySqlParameter { ParameterName = parameter.Key });
            }
            return CreateCommandDefinition(command);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return MySqlProviderManifest.Token;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new MySqlProviderManifest();
        }
    }

    /// <summary>
    /// The store types of the models: whole numbers, prices and text. Prices are single floats
    /// to Entity Framework; the schema keeps them in DOUBLE columns.
    /// </summary>
    class MySqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public const string Token = "MySQL";

        private const string Manifest =
            "<ProviderManifest Namespace='MySql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'>" +
            "<Types>" +
            "<Type Name='int' PrimitiveTypeKind='Int32' />" +
            "<Type Name='float' PrimitiveTypeKind='Single' />" +
            "<Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions>" +
            "<MaxLength Minimum='1' Maximum='65535' DefaultValue='65535' Constant='false' />" +
            "<Unicode DefaultValue='true' Constant='true' />" +
            "<FixedLength DefaultValue='false' Constant='true' />" +
            "</FacetDescriptions></Type>" +
            "</Types>" +
            "</ProviderManifest>";

        public MySqlProviderManifest() : base(XmlReader.Create(new StringReader(Manifest)))
        {
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            PrimitiveType edmType = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            if (edmType.PrimitiveTypeKind == PrimitiveTypeKind.String)
            {
                return TypeUsage.CreateStringTypeUsage(edmType, true, false);
            }
            return TypeUsage.CreateDefaultTypeUsage(edmType);
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            PrimitiveType primitive = edmType.EdmType as PrimitiveType;
            switch (primitive == null ? (PrimitiveTypeKind?)null : primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32:
                    return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["int"]);
                case PrimitiveTypeKind.Single:
                    return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType["float"]);
                case PrimitiveTypeKind.String:
                    return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false);
                default:
                    throw new NotSupportedException("No MySQL store type for " + edmType.EdmType.Name);
            }
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            throw new NotSupportedException(informationType);
        }
    }
}
