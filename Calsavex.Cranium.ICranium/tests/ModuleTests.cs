/*
 * Holds a Module as ModuleAbstract and checks that each event reaches a host with the module as
 * sender and the very args object passed in.
 */
namespace Calsavex.Cranium.ICranium.Tests
{
    using System;
    using System.Collections.Generic;
    using Xunit;

    public class ModuleTests
    {
        [Fact]
        public void HostReceivesEachEventOfAModuleHeldAsModuleAbstract()
        {
            // Disposed at the end of the using block, so ModuleAbstract is disposable.
            using (ModuleAbstract module = new Module())
            {
                var urls = new List<string>();
                module.APIUrlLoaded += (sender, e) =>
                {
                    Assert.Same(module, sender);
                    Assert.Equal(e.APIUrl, module.APIUrl);
                    urls.Add(e.APIUrl);
                };
                // Setting "a" twice, then "b", then null yields three events, so an unchanged
                // value raises none, and each event's URL equals the property when it fires.
                module.APIUrl = "http://127.0.0.1/a";
                module.APIUrl = "http://127.0.0.1/a";
                module.APIUrl = "http://127.0.0.1/b";
                module.APIUrl = null;
                Assert.Equal(new[] { "http://127.0.0.1/a", "http://127.0.0.1/b", null }, urls);

                var moduleArgs = new ModuleEventArgs();
                object moduleSender = null, moduleEvent = null;
                module.ModuleEvent += (sender, e) => { moduleSender = sender; moduleEvent = e; };
                ((Module)module).OnModuleEvent(moduleArgs);
                Assert.Same(module, moduleSender);
                Assert.Same(moduleArgs, moduleEvent);

                var requestArgs = new ModuleRequestArgs();
                object requestSender = null, request = null;
                module.ModuleRequest += (sender, e) => { requestSender = sender; request = e; };
                module.RaiseModuleRequest(requestArgs);
                Assert.Same(module, requestSender);
                Assert.Same(requestArgs, request);
            }
        }
    }
}
