// Stand-in for the game's event web service, not the real one: an ASP.NET minimal API that holds
// the events and participants of events.json in memory and serves the three routes the game calls.
// Start it on this machine: dotnet run --project stubs/EventService -- --urls http://127.0.0.1:5080
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

public static class EventService
{
    public class GameEvent
    {
        public DateTime begins { get; set; }
        public DateTime ends { get; set; }
        public bool enabled { get; set; }
        public string id { get; set; }
        public string name { get; set; }
    }

    public class Participant
    {
        public string id { get; set; }
        public string name { get; set; }
        public string eventId { get; set; }
        public int score { get; set; }
        public int attempts { get; set; }
    }

    public class Data
    {
        public List<GameEvent> events { get; set; }
        public List<Participant> participants { get; set; }
    }

    public class AddScore
    {
        public int scoreToAdd { get; set; }
    }

    public static WebApplication Build(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        WebApplication app = builder.Build();
        Data data = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "events.json")));
        Participant Find(string gameEvent, string participant) => data.participants.FirstOrDefault(p => p.id == participant && (gameEvent == null || p.eventId == gameEvent));
        object Shown(Participant p) => new { p.id, p.name, p.score, p.attempts };

        app.MapGet("/Game-Events/getFromParticipant/{participant}", (string participant) =>
            data.events.FirstOrDefault(e => e.id == Find(null, participant)?.eventId) is GameEvent e ? Results.Ok(e) : Results.NotFound());
        app.MapPut("/Game-Events/{gameEvent}/participants/{participant}/score", (string gameEvent, string participant, AddScore body) =>
        {
            lock (data)
            {
                Participant p = Find(gameEvent, participant);
                if (p == null)
                {
                    return Results.NotFound();
                }
                p.score += body.scoreToAdd;
                p.attempts++;
                return Results.Ok(Shown(p));
            }
        });
        app.MapGet("/Game-Events/{gameEvent}/Participants/{participant}", (string gameEvent, string participant) =>
            Find(gameEvent, participant) is Participant p ? Results.Ok(Shown(p)) : Results.NotFound());
        return app;
    }

    public static void Main(string[] args) => Build(args).Run();
}
