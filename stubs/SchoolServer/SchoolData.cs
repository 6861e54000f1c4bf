// Stand-in of the school server: the data it keeps in memory, read from seed.json at start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SchoolServer
{
    /// <summary>A school.</summary>
    public class SuperGroup
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A class of a school.</summary>
    public class Group
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int SupergroupId { get; set; }
    }

    /// <summary>A teacher's question; ids 1-5 are the chapters' feedback questions.</summary>
    public class Comment
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Question { get; set; }
    }

    /// <summary>A message of a class chat.</summary>
    public class ChatMessage
    {
        public int Id { get; set; }
        public string Message { get; set; }
        public string CreatedBy { get; set; }
        public int GroupID { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    /// <summary>A pupil's answer to a comment (commentID 0: a message tied to no comment).</summary>
    public class Answer : ChatMessage
    {
        public int CommentID { get; set; }
    }

    /// <summary>The choices a pupil of a class made in a chapter, sent at the chapter's end.</summary>
    public class StatisticsEntry
    {
        public int Id { get; set; }
        public int Chapter { get; set; }
        public int GroupID { get; set; }
        public Dictionary<string, bool> Statistics { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    /// <summary>Everything the server stores; the seed file has the same shape.</summary>
    public class SchoolData
    {
        /// <summary>camelCase names, as the game's request and response types spell them.</summary>
        public static readonly JsonSerializerOptions Json = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public List<SuperGroup> Supergroups { get; set; } = new List<SuperGroup>();
        public List<Group> Groups { get; set; } = new List<Group>();
        public List<Comment> Comments { get; set; } = new List<Comment>();
        public List<Answer> Answers { get; set; } = new List<Answer>();
        public List<ChatMessage> Chat { get; set; } = new List<ChatMessage>();
        public List<StatisticsEntry> Statistics { get; set; } = new List<StatisticsEntry>();

        public static SchoolData Load(string path)
        {
            return JsonSerializer.Deserialize<SchoolData>(File.ReadAllText(path), Json);
        }

        /// <summary>Ids of one kind increase over time (the chat is shown ordered by id).</summary>
        public static int NextId<T>(List<T> items, Func<T, int> id)
        {
            return items.Count == 0 ? 1 : items.Max(id) + 1;
        }
    }
}
