namespace APay.Services.Backend;

public interface ISequenceGenerator
{
    Task<long> Next(string name);
}

// Reference numbers from a counter row in the database, so they never repeat, also across restarts.
public class SequenceGenerator(APayContext _db) : ISequenceGenerator
{
    public async Task<long> Next(string name)
    {
        var values = await _db.Database
            .SqlQuery<long>($"INSERT INTO Sequences (name, value) VALUES ({name}, 1) ON CONFLICT (name) DO UPDATE SET value = value + 1 RETURNING value AS Value")
            .ToListAsync();
        return values[0];
    }
}
