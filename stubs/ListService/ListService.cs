// Stand-in for the newsletter list service that profile creation signs players up to (an outside web service): a small
// HTTP service on this machine (127.0.0.1, the port given). Any GET is answered (the game's connection check). A POST whose
// JSON body holds a valid "email_address", "status": "subscribed" and "merge_fields" with "FNAME" and "LNAME" is recorded
// in the sign-up file, one line each (e-mail, first name, last name, tab-separated), and answered with success; any other
// POST is refused (400).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

public sealed class ListService : IDisposable
{
    static readonly Regex Email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    readonly HttpListener _listener = new HttpListener();
    readonly string _file;

    public string Address { get; }

    /// <summary>Arguments: the port, then the sign-up file (signups.txt if none is given).</summary>
    public static void Main(string[] args)
    {
        using var service = new ListService(int.Parse(args[0]), args.Length > 1 ? args[1] : "signups.txt");
        Console.WriteLine("Listening at " + service.Address + ", sign-ups go to " + Path.GetFullPath(service._file));
        Thread.Sleep(Timeout.Infinite);
    }

    public ListService(int port, string file)
    {
        _file = file;
        Address = "http://127.0.0.1:" + port + "/";
        _listener.Prefixes.Add(Address);
        _listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException) { return; }
            string answer = "{}";
            if (context.Request.HttpMethod == "POST")
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string signUp = Read(body);
                if (signUp == null)
                {
                    context.Response.StatusCode = 400;
                    answer = "{\"detail\":\"The sign-up is malformed.\"}";
                }
                else
                {
                    lock (_listener) File.AppendAllText(_file, signUp + "\n");
                    answer = body;
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    /// <summary>The sign-up's line, or null if the body is not a valid sign-up.</summary>
    static string Read(string json)
    {
        try
        {
            using var document = JsonDocument.Parse(json);
            var root = document.RootElement;
            var names = root.GetProperty("merge_fields");
            string email = root.GetProperty("email_address").GetString(), first = names.GetProperty("FNAME").GetString(), last = names.GetProperty("LNAME").GetString();
            if (root.GetProperty("status").GetString() != "subscribed" || email == null || !Email.IsMatch(email) || string.IsNullOrWhiteSpace(first) || last == null)
                return null;
            return email + "\t" + first + "\t" + last;
        }
        catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException) { return null; }
    }

    public void Dispose() => _listener.Close();
}
