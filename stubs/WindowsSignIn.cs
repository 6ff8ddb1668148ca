// Stand-in for the domain's Windows sign-in that IIS gives the site: an HTTP module that takes
// the user's name from an HTTP Basic Authorization header, without checking any password, and
// answers 401 with a Basic challenge when there is none, so that a browser asks for a name.
// web.config registers it.
using System;
using System.Security.Principal;
using System.Text;
using System.Web;

namespace VMT.Stubs
{
    public sealed class WindowsSignInModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) =>
            {
                HttpContext context = ((HttpApplication)sender).Context;
                string header = context.Request.Headers["Authorization"];
                string name = null;
                if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                {
                    string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                    name = pair.Split(':')[0];
                }
                if (string.IsNullOrEmpty(name))
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"VMT\"");
                    ((HttpApplication)sender).CompleteRequest();
                    return;
                }
                context.User = new GenericPrincipal(new GenericIdentity(name, "Windows"), new string[0]);
            };
        }

        public void Dispose()
        {
        }
    }
}
