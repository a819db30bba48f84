// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
using System.Reflection;
using System.Runtime.CompilerServices;

namespace tik4net.Objects;

/// <summary>LoadAll / LoadSingle ("print" of the entity's menu) and Save ("set" by ".id" of the fields changed since the load).</summary>
public static class ConnectionExtensions
{
    private static readonly ConditionalWeakTable<object, Dictionary<string, string>> LoadedFields = new ConditionalWeakTable<object, Dictionary<string, string>>();

    public static IEnumerable<T> LoadAll<T>(this ITikConnection connection) where T : new()
    {
        ITikCommand command = connection.CreateCommand(TikEntityMapper.EntityPath(typeof(T)) + "/print");
        return command.ExecuteList().Select(Load<T>).ToList();
    }

    public static T LoadSingle<T>(this ITikConnection connection) where T : new()
    {
        return connection.LoadAll<T>().Single();
    }

    public static void Save<T>(this ITikConnection connection, T entity) where T : notnull
    {
        LoadedFields.TryGetValue(entity, out Dictionary<string, string>? loaded);
        List<ITikCommandParameter> parameters = new List<ITikCommandParameter>();
        string id = string.Empty;
        foreach (PropertyInfo property in TikEntityMapper.Properties(typeof(T)))
        {
            string text = TikEntityMapper.ToText(property.GetValue(entity));
            string field = TikEntityMapper.FieldName(property);
            if (field == ".id")
            {
                id = text;
            }
            else if (loaded == null || !loaded.TryGetValue(field, out string? before) || before != text)
            {
                parameters.Add(connection.CreateParameter(field, text));
            }
        }
        if (id.Length == 0)
        {
            // This stub throws when the entity has no .id, whereas tik4net's Save adds such an
            // entity with an /add command.
            throw new InvalidOperationException($"{typeof(T).Name} has no .id to save.");
        }
        parameters.Add(connection.CreateParameter(".id", id));
        connection.CreateCommand(TikEntityMapper.EntityPath(typeof(T)) + "/set", parameters.ToArray()).ExecuteNonQuery();
        LoadedFields.AddOrUpdate(entity, Snapshot(entity));
    }

    private static T Load<T>(ITikReSentence row) where T : new()
    {
        T entity = new T();
        foreach (PropertyInfo property in TikEntityMapper.Properties(typeof(T)))
        {
            if (row.Words.TryGetValue(TikEntityMapper.FieldName(property), out string? text))
            {
                property.SetValue(entity, TikEntityMapper.FromText(property.PropertyType, text));
            }
        }
        LoadedFields.AddOrUpdate(entity, Snapshot(entity));
        return entity;
    }

    private static Dictionary<string, string> Snapshot(object entity)
    {
        return TikEntityMapper.Properties(entity.GetType()).ToDictionary(TikEntityMapper.FieldName, property => TikEntityMapper.ToText(property.GetValue(entity)));
    }
}
