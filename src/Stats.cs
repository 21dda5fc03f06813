using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;


namespace SydaTro
{
    /// <summary>
    /// Queues log lines from any thread and writes them from a low-priority background thread every
    /// 200 ms.
    /// </summary>
    public class Stats
    {

        Queue<string> data;
        StreamWriter sw;
        Thread writer;
        bool stop = false;

        public Stats()
        {
            data = new Queue<string>();
            // The file name carries the current file time, so each run opens a new file.
            sw = new StreamWriter("out"+DateTime.Now.ToFileTime().ToString()+".txt",true);
            writer = new Thread(Write);
            writer.Priority = ThreadPriority.Lowest;
            writer.IsBackground = true;
            writer.Start();
        }

        public void Append(string line)
        {
            lock (data)
            {
                data.Enqueue(line);
            }
        }

        /// <summary>
        /// The writer drains the queue once more after it sees stop, so lines queued before this
        /// call still reach the file.
        /// </summary>
        public void Stop()
        {
            stop = true;
        }

        private void Write()
        {
            bool stopping;
            do
            {
                // Read before the drain, so every line queued before Stop is in this drain.
                stopping = stop;
                lock (data)
                {
                    while (data.Count > 0)
                    {
                        // Writing happens under the lock, so Append blocks while a batch is
                        // written.
                        sw.WriteLine(data.Dequeue().ToString());
                    }
                }
                sw.Flush();
                Thread.Sleep(200);
            } while (!stopping);
        }
    }
}
