// Stand-in for the build processor's Print3d.Queue, which no registry serves: one machine queue whose
// resources are the files in a folder.
namespace Print3d {
    public class Queue {
        public Queue(string folderPath) {
            FolderPath = folderPath;
        }
        internal string FolderPath { get; }
    }
}
