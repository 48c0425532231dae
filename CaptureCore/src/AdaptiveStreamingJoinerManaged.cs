/*
 * Each join runs on a thread-pool task that copies the part files, one after another, into a
 * single target file in 80 KB blocks, updating a percentage as it goes. A join's state lives in
 * its own object, and current points to the latest one. Starting a new join first cancels the
 * running one and waits for it to end. The getters read current without locks, relying on the
 * volatile fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ManagedInterfaces;

namespace CaptureCore
{
    /// <summary>
    /// Joins the parts of an adaptive stream, in their order, into one file on a worker. Progress,
    /// readiness and result are those of the join started last.
    /// </summary>
    internal class AdaptiveStreamingJoinerManaged : IAdaptiveStreamingJoiner
    {
        /// <summary>
        /// One object per join, so a stopped worker still writes only to its own fields, never to
        /// those of the join that replaced it.
        /// </summary>
        private class Join
        {
            public readonly CancellationTokenSource Cancel = new CancellationTokenSource();
            public Task Worker;
            public volatile int Progress;
            public volatile AdaptiveStreamingJoinResult Result = AdaptiveStreamingJoinResult.NotFinished;
        }

        private Join current;

        /// <summary>
        /// A join that still runs is stopped first. False when the item has no parts or no target.
        /// </summary>
        public bool startJoin(CaptureCoreTormeraItemBase item)
        {
            CaptureCoreTormeraItem tormeraItem = item as CaptureCoreTormeraItem;
            if (tormeraItem == null || tormeraItem.StreamPartFiles.Count == 0 || string.IsNullOrEmpty(tormeraItem.JoinedFilePath))
            {
                return false;
            }
            stopCurrentJoin();
            Join join = new Join();
            // ToArray copies the part list before the worker starts, so later changes to the
            // item's list do not reach a running join.
            string[] parts = tormeraItem.StreamPartFiles.ToArray();
            string target = tormeraItem.JoinedFilePath;
            join.Worker = Task.Run(() => Run(join, parts, target));
            // current is set only after stopCurrentJoin has returned, so the getters never report
            // a join that is still being stopped.
            current = join;
            return true;
        }

        /// <summary>
        /// Returns once the join has ended; a stopped join leaves no target file.
        /// </summary>
        public void stopCurrentJoin()
        {
            Join join = current;
            if (join != null)
            {
                join.Cancel.Cancel();
                // Run catches every exception itself, so Wait returns once the worker ends instead
                // of rethrowing.
                join.Worker.Wait();
            }
        }

        public int getJoinProgress()
        {
            return current?.Progress ?? 0;
        }

        public bool isCurrentJoinReady()
        {
            return current != null && current.Result != AdaptiveStreamingJoinResult.NotFinished;
        }

        public AdaptiveStreamingJoinResult getCurrentJoinResult()
        {
            return current?.Result ?? AdaptiveStreamingJoinResult.NotFinished;
        }

        private static void Run(Join join, string[] parts, string target)
        {
            try
            {
                // Progress is measured against the total size of all parts. For example, with
                // parts of 300 and 700 bytes, finishing the first part gives 300 * 100 / 1000 =
                // 30.
                long total = parts.Sum(p => new FileInfo(p).Length);
                long done = 0;
                byte[] buffer = new byte[81920];
                using (FileStream output = File.Create(target))
                {
                    foreach (string part in parts)
                    {
                        using (FileStream input = File.OpenRead(part))
                        {
                            int read;
                            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                // The check comes after each read but before its write, so a
                                // cancelled join writes no further block.
                                join.Cancel.Token.ThrowIfCancellationRequested();
                                output.Write(buffer, 0, read);
                                done += read;
                                // The product is taken in long before the cast, so multiplying a
                                // large byte count by 100 does not overflow int.
                                join.Progress = (int)(done * 100 / total);
                            }
                        }
                    }
                }
                join.Progress = 100;
                join.Result = AdaptiveStreamingJoinResult.Succeeded;
            }
            catch (OperationCanceledException)
            {
                // By this point the using block has already closed the output, so the partly
                // written target can be deleted.
                File.Delete(target);
                join.Result = AdaptiveStreamingJoinResult.Stopped;
            }
            catch (Exception)
            {
                join.Result = AdaptiveStreamingJoinResult.Failed;
            }
        }
    }
}
