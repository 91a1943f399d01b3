/*
 * Two fixed doctors and two sessions live in memory. Each booking raises a session's next number,
 * and once it passes capacity, session lookup and booking answer 409 Conflict.
 */
namespace Hosts;

// Stand-in for eChannelling: doctors' sessions, booked by next appointment number until full.
public static class EChannelling
{
    public record Doctor(long id, string name, string speciality, string hospital);

    public record Query(string speciality, string hospital, string name, long doctor_id, long session_id);

    public record Session(long id, long doctor_id, string starts, decimal price, int capacity)
    {
        public int next_number { get; set; } = 1;
    }

    public static void MapEChannelling(this WebApplication app)
    {
        var doctors = new[] { new Doctor(1, "Dr. Perera", "Cardiology", "Colombo General"), new Doctor(2, "Dr. Silva", "Dermatology", "Kandy Teaching") };
        var sessions = new[] { new Session(1, 1, "Mon 17:00", 3000m, 20), new Session(2, 2, "Tue 09:00", 3500m, 1) };
        IResult Open(Query q, Func<Session, object> answer) => sessions.FirstOrDefault(s => s.id == q.session_id && s.next_number <= s.capacity) is { } s ? Results.Ok(answer(s)) : Results.Conflict();

        app.MapPost("/echannelling/initial", () => new { specialities = doctors.Select(d => d.speciality), hospitals = doctors.Select(d => d.hospital) });
        app.MapPost("/echannelling/doctors", (Query q) => doctors.Where(d => (q.speciality ?? d.speciality) == d.speciality && (q.hospital ?? d.hospital) == d.hospital && d.name.Contains(q.name ?? "")));
        app.MapPost("/echannelling/sessions", (Query q) => sessions.Where(s => s.doctor_id == q.doctor_id));
        app.MapPost("/echannelling/session", (Query q) => Open(q, s => s));
        app.MapPost("/echannelling/bookings/{reference}", (string reference, Query q) => Open(q, s => new { reference, appointment_no = s.next_number++ }));
    }
}
