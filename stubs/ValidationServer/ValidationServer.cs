// Stand-in for the license validation server that the wizard posts to. That server is part of the
// license check and can't be had here, so this one refuses every validation: GET /ping answers,
// and POST /license/validate answers with an "error" object whose description names the key and
// the e-mail address that were posted.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Script.Serialization;

namespace ValidationServer
{
  public class ValidationServer : IDisposable
  {
    private readonly HttpListener m_listener = new HttpListener();

    /// <summary>
    /// Starts listening on prefix, e.g. "http://127.0.0.1:8765/".
    /// </summary>
    public ValidationServer(string prefix)
    {
      m_listener.Prefixes.Add(prefix);
      m_listener.Start();
      m_listener.BeginGetContext(OnRequest, null);
    }

    /// <summary>
    /// The form fields of the last validation posted.
    /// </summary>
    public NameValueCollection LastValidation { get; private set; }

    public static void Main(string[] args)
    {
      string prefix = (args.Length > 0) ? args[0] : "http://127.0.0.1:8765/";
      using (new ValidationServer(prefix))
      {
        Console.WriteLine("Validation server stand-in listening on {0}", prefix);
        Thread.Sleep(Timeout.Infinite);
      }
    }

    private void OnRequest(IAsyncResult result)
    {
      HttpListenerContext context;
      try
      {
        context = m_listener.EndGetContext(result);
        m_listener.BeginGetContext(OnRequest, null);
      }
      catch (Exception)
      {
        return; // stopped
      }

      string path = context.Request.Url.AbsolutePath.TrimEnd('/');
      string body;
      if (path.EndsWith("/ping"))
      {
        body = "pong";
      }
      else if (path.EndsWith("/license/validate") && context.Request.HttpMethod == "POST")
      {
        string form;
        using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
          form = reader.ReadToEnd();
        LastValidation = HttpUtility.ParseQueryString(form);
        body = Refusal(LastValidation["cdkey"], LastValidation["email"]);
      }
      else
      {
        context.Response.StatusCode = 404;
        body = "";
      }

      byte[] bytes = Encoding.UTF8.GetBytes(body);
      context.Response.ContentType = path.EndsWith("/ping") ? "text/plain" : "application/json";
      context.Response.OutputStream.Write(bytes, 0, bytes.Length);
      context.Response.Close();
    }

    private static string Refusal(string cdkey, string email)
    {
      var error = new Dictionary<string, object>
      {
        { "description", String.Format("The license key {0} for {1} was not validated: this server validates no license.", cdkey, email) },
        { "contact", "support@vendor.example" },
        { "code", 901 },
      };
      return new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "error", error } });
    }

    public void Dispose()
    {
      m_listener.Close();
    }
  }
}
