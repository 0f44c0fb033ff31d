using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Web.Services;
using global::Quavilix.Sorbet.Shared.Droid.SalsaWebService;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    [GeneratedCode("System.Web.Services", "4.6.1085.0")]
    [DebuggerStepThrough()]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "SalsaSoap", Namespace = "http://www.tasking.example/Tasking")]
    public class SalsaSoapClient : Salsa
    {
    }
}
