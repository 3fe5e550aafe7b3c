// Stand-in for the vendor's web service (update check, log upload, feedback, bug report, licence
// check): a small HTTP server on 127.0.0.1 that answers the add-in's DataContract XML requests.
// Update values come from App.config, logs, feedbacks and bug reports are stored as XML files in
// the storage folder, and every licence check is refused.
//   WebService.exe PORT STORAGE-FOLDER
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using Teldetix.Contracts;

internal static class Program
{
    private static string _storage;

    private static void Main(string[] args)
    {
        _storage = Directory.CreateDirectory(args[1]).FullName;
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
        listener.Start();
        Console.WriteLine("Web service stand-in on http://127.0.0.1:{0}/, storing in {1}", args[0], _storage);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Answer(context);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
                context.Response.StatusCode = 400;
            }
            context.Response.Close();
        }
    }

    private static void Answer(HttpListenerContext context)
    {
        string method = context.Request.Url.Segments[context.Request.Url.Segments.Length - 1];
        switch (method)
        {
            case "GetUpdateValues":
                Reply(context, GetUpdateValues(Read<UpdateValuesRequest>(context)));
                break;
            case "SendLog":
                Reply(context, SendLog(Read<Log>(context)));
                break;
            case "SendFeedback":
                Reply(context, new SendFeedbackResponse { Message = "Thank you for your feedback. It is stored as " + Store(Read<Feedback>(context)) + "." });
                break;
            case "SendBugReport":
                Reply(context, new SendFeedbackResponse { Message = "Thank you for your report. It is stored as " + Store(Read<BugReport>(context)) + "." });
                break;
            case "CheckKey":
                AuthData authData = Read<AuthData>(context);
                Reply(context, new AuthResponse
                {
                    Allow = false,
                    Random = authData.Random,
                    MessageType = AuthResponse.MessageTypeEnum.WrongCredentials,
                    Message = "This licence server stand-in accepts no key."
                });
                break;
            default:
                context.Response.StatusCode = 404;
                break;
        }
    }

    private static UpdateValues GetUpdateValues(UpdateValuesRequest request)
    {
        var newest = new Version(ConfigurationManager.AppSettings["NewestVersion"]);
        string warning = ConfigurationManager.AppSettings["WarningMessage"];
        return new UpdateValues
        {
            HasNewVersion = request.GeneralInfo?.Version == null || newest > request.GeneralInfo.Version,
            NewVersion = newest,
            UpdateUrl = ConfigurationManager.AppSettings["DownloadUrl"],
            WarningMessage = string.IsNullOrEmpty(warning) ? null : warning,
            CheckingTime = DateTime.Now
        };
    }

    private static LogResponse SendLog(Log log)
    {
        if (log.Count > int.Parse(ConfigurationManager.AppSettings["MaxLogItems"]))
            return new LogResponse { Success = false };
        Store(log);
        return new LogResponse { Success = true };
    }

    private static string Store<T>(T data)
    {
        string name = typeof(T).Name + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss-fffffff") + ".xml";
        using (var file = File.Create(Path.Combine(_storage, name)))
            new DataContractSerializer(typeof(T)).WriteObject(file, data);
        return name;
    }

    private static T Read<T>(HttpListenerContext context)
    {
        return (T)new DataContractSerializer(typeof(T)).ReadObject(context.Request.InputStream);
    }

    private static void Reply<T>(HttpListenerContext context, T answer)
    {
        context.Response.ContentType = "application/xml";
        new DataContractSerializer(typeof(T)).WriteObject(context.Response.OutputStream, answer);
    }
}
