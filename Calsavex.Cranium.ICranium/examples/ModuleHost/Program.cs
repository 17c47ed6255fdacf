/*
 * Short example of the module library: puts a Module on a Form, prints each APIUrlLoaded,
 * ModuleEvent and ModuleRequest that reaches it, sets APIUrl to each argument in turn, raises one
 * ModuleEvent and one ModuleRequest, then shows the form.
 */
namespace ModuleHost
{
    using System;
    using System.Windows.Forms;
    using Calsavex.Cranium.ICranium;

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var form = new Form() { Text = "ModuleHost" };
            var module = new Module() { Dock = DockStyle.Fill };
            form.Controls.Add(module);

            module.APIUrlLoaded += (sender, e) => Console.WriteLine("APIUrlLoaded: " + e.APIUrl);
            module.ModuleEvent += (sender, e) => Console.WriteLine("ModuleEvent: " + e.GetType().Name);
            module.ModuleRequest += (sender, e) => Console.WriteLine("ModuleRequest: " + e.GetType().Name);

            foreach (string url in args)
            {
                module.APIUrl = url;
            }
            module.OnModuleEvent(new ModuleEventArgs());
            module.RaiseModuleRequest(new ModuleRequestArgs());

            Application.Run(form);
        }
    }
}
