// Stand-in for nopCommerce 4.70 (Nop.Data): repositories over linq2db and SQLite, table names, entity builders and migrations.
using System.Globalization;
using FluentMigrator;
using FluentMigrator.Builders.Create;
using FluentMigrator.Builders.Create.Table;
using FluentMigrator.Runner;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider.SQLite;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using Nop.Core;
using Nop.Core.Infrastructure;
using Nop.Data.Mapping;
using Nop.Data.Mapping.Builders;
using Nop.Data.Migrations;

namespace Nop.Data
{
    public interface IDataProviderManager
    {
    }

    /// <summary>The store's database: a SQLite file, with table names taken from each INameCompatibility.</summary>
    public class NopDataSettings
    {
        public NopDataSettings(string databasePath)
        {
            DatabasePath = databasePath;
            ConnectionString = $"Data Source={databasePath}";

            var mappingSchema = new MappingSchema();
            var builder = new FluentMappingBuilder(mappingSchema);
            // Only table names are mapped; the ColumnName entries are not applied, unlike
            // nopCommerce.
            foreach (var (type, tableName) in NameCompatibilityManager.TableNames)
                typeof(NopDataSettings).GetMethod(nameof(MapTableName), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .MakeGenericMethod(type).Invoke(null, [builder, tableName]);
            builder.Build();

            Options = new DataOptions().UseSQLite(ConnectionString, SQLiteProvider.Microsoft).UseMappingSchema(mappingSchema);
        }

        public string DatabasePath { get; }
        public string ConnectionString { get; }
        public DataOptions Options { get; }

        private static void MapTableName<T>(FluentMappingBuilder builder, string tableName) => builder.Entity<T>().HasTableName(tableName);
    }

    public interface IRepository<TEntity> where TEntity : BaseEntity
    {
        IQueryable<TEntity> Table { get; }
        Task<TEntity> GetByIdAsync(int? id);
        Task<IList<TEntity>> GetAllAsync(Func<IQueryable<TEntity>, IQueryable<TEntity>> func);
        Task InsertAsync(TEntity entity, bool publishEvent = true);
        Task UpdateAsync(TEntity entity, bool publishEvent = true);
        Task DeleteAsync(TEntity entity, bool publishEvent = true);
    }

    public class EntityRepository<TEntity>(NopDataSettings dataSettings) : IRepository<TEntity> where TEntity : BaseEntity
    {
        public IQueryable<TEntity> Table => new DataContext(dataSettings.Options).GetTable<TEntity>();

        public async Task<TEntity> GetByIdAsync(int? id) =>
            id is > 0 ? await Table.FirstOrDefaultAsync(e => e.Id == id) : null;

        public async Task<IList<TEntity>> GetAllAsync(Func<IQueryable<TEntity>, IQueryable<TEntity>> func) =>
            await func(Table).ToListAsync();

        /// <summary>
        /// publishEvent is ignored in insert, update and delete: no entity events are published,
        /// unlike nopCommerce.
        /// </summary>
        public async Task InsertAsync(TEntity entity, bool publishEvent = true)
        {
            await using var db = new DataConnection(dataSettings.Options);
            entity.Id = await db.InsertWithInt32IdentityAsync(entity);
        }

        public async Task UpdateAsync(TEntity entity, bool publishEvent = true)
        {
            await using var db = new DataConnection(dataSettings.Options);
            await db.UpdateAsync(entity);
        }

        /// <summary>
        /// Always a hard delete; nopCommerce marks soft-deletable entities such as Product as
        /// Deleted instead.
        /// </summary>
        public async Task DeleteAsync(TEntity entity, bool publishEvent = true)
        {
            await using var db = new DataConnection(dataSettings.Options);
            await db.DeleteAsync(entity);
        }
    }
}

namespace Nop.Data.Mapping
{
    public interface INameCompatibility
    {
        Dictionary<Type, string> TableNames { get; }
        Dictionary<(Type, string), string> ColumnName { get; }
    }

    public static class NameCompatibilityManager
    {
        public static IEnumerable<KeyValuePair<Type, string>> TableNames =>
            TypeFinder.FindClassesOfType<INameCompatibility>()
                .SelectMany(type => ((INameCompatibility)Activator.CreateInstance(type)).TableNames);

        public static string GetTableName(Type type) =>
            TableNames.Where(pair => pair.Key == type).Select(pair => pair.Value).FirstOrDefault() ?? type.Name;
    }
}

namespace Nop.Data.Mapping.Builders
{
    public interface IEntityBuilder
    {
        void MapEntity(CreateTableExpressionBuilder table);
    }

    public abstract class NopEntityBuilder<TEntity> : IEntityBuilder where TEntity : BaseEntity
    {
        public abstract void MapEntity(CreateTableExpressionBuilder table);
    }
}

namespace Nop.Data.Migrations
{
    public enum MigrationProcessType
    {
        NoMatter,
        Installation,
        Update
    }

    public class NopMigrationAttribute(string dateTime, string description, MigrationProcessType targetMigrationProcess = MigrationProcessType.NoMatter)
        : MigrationAttribute(DateTime.ParseExact(dateTime, "yyyy/MM/dd HH:mm:ss:fffffff", CultureInfo.InvariantCulture).Ticks, description)
    {
        public MigrationProcessType TargetMigrationProcess { get; } = targetMigrationProcess;
    }

    /// <summary>Runs an assembly's migrations through FluentMigrator.</summary>
    public static class MigrationManager
    {
        public static void ApplyUpMigrations(NopDataSettings dataSettings, System.Reflection.Assembly assembly)
        {
            using var services = new ServiceCollection()
                .AddFluentMigratorCore()
                .ConfigureRunner(runner => runner.AddSQLite().WithGlobalConnectionString(dataSettings.ConnectionString).ScanIn(assembly).For.Migrations())
                .BuildServiceProvider(false);
            using var scope = services.CreateScope();
            // Runs every migration in the assembly whatever its TargetMigrationProcess;
            // nopCommerce filters them by installation or update.
            scope.ServiceProvider.GetRequiredService<IMigrationRunner>().MigrateUp();
        }
    }
}

namespace Nop.Data.Extensions
{
    public static class FluentMigratorExtensions
    {
        /// <summary>Creates the entity's table: its Id, then the columns that its NopEntityBuilder maps.</summary>
        public static void TableFor<TEntity>(this ICreateExpressionRoot expressionRoot) where TEntity : BaseEntity
        {
            var table = (CreateTableExpressionBuilder)expressionRoot.Table(NameCompatibilityManager.GetTableName(typeof(TEntity)));
            table.WithColumn(nameof(BaseEntity.Id)).AsInt32().PrimaryKey().Identity();

            // Only Id and the builder's columns are created; nopCommerce also adds a column for
            // each of the entity's properties.
            var builderType = typeof(TEntity).Assembly.GetTypes()
                .FirstOrDefault(type => !type.IsAbstract && typeof(NopEntityBuilder<TEntity>).IsAssignableFrom(type));
            if (builderType != null)
                ((IEntityBuilder)Activator.CreateInstance(builderType)).MapEntity(table);
        }
    }
}
