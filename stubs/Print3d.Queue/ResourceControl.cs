// Stand-in for the build processor's resource interface to a machine queue, which no registry serves.
// Only "Get" on the "Capabilities" resource is answered: each input parameter names a file in the
// queue's folder, and the file, if it is there, comes back as an output item of that name.
using System;
using System.Collections.Generic;
using System.IO;
using Print3d;
namespace Nordeno.BuildProcessor.Resources {
    public class ResourceActionParameter {
        public string Name { get; set; }
        public string Value { get; set; }
    }
    public class ResourceActionOptions {
        public string Action { get; set; }
        public string ResourceName { get; set; }
        public List<ResourceActionParameter> InputParameters { get; set; }
        public bool LocalResource { get; set; }
    }
    public class ResourceActionItem {
        public string Name { get; set; }
        public Stream Stream { get; set; }
        public DateTime TimeModified { get; set; }
    }
    public class ResourceActionResult : IDisposable {
        public List<ResourceActionItem> OutputItems { get; } = new List<ResourceActionItem>();
        public void Dispose() {
            foreach (ResourceActionItem item in OutputItems)
                item.Stream.Dispose();
        }
    }
    public class ResourceControl : IDisposable {
        private readonly Queue _queue;
        private readonly List<ResourceActionResult> _results = new List<ResourceActionResult>();
        public ResourceControl(Queue queue) {
            _queue = queue;
        }
        public ResourceActionResult ExecuteAction(ResourceActionOptions options) {
            if (options.Action != "Get" || options.ResourceName != "Capabilities")
                throw new NotSupportedException(string.Format("Action '{0}' on resource '{1}' is not supported.", options.Action, options.ResourceName));
            ResourceActionResult result = new ResourceActionResult();
            _results.Add(result);
            foreach (ResourceActionParameter parameter in options.InputParameters) {
                string path = Path.Combine(_queue.FolderPath, parameter.Value);
                if (File.Exists(path))
                    result.OutputItems.Add(new ResourceActionItem() {
                        Name = parameter.Value,
                        Stream = File.OpenRead(path),
                        TimeModified = File.GetLastWriteTime(path)
                    });
            }
            return result;
        }
        public void Dispose() {
            foreach (ResourceActionResult result in _results)
                result.Dispose();
            _results.Clear();
        }
    }
}
