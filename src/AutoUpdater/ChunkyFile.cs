using System;
using System.IO;
using System.Threading.Tasks;

namespace AutoUpdater
{
    public class ChunkyFile
    {
        /// <summary>
        /// Reads a chunk of data from a file.
        /// </summary>
        /// <param name="filepath">The path of the file.</param>
        /// <param name="index">The index of the chunk.</param>
        /// <param name="chunkSize">The size of each chunk.</param>
        /// <returns>A tuple with the first element containing the data and the second element containing the data offset in bytes.</returns>
        public static async Task<(byte[], long)> ReadChunk(string filepath, int index, int chunkSize)
        {
            if (!File.Exists(filepath))
            {
               Logger.Error(Messages.InvalidArgument(nameof(filepath), Messages.FileNotFound(filepath)));
                return new(null, -1);
            }

            if (index < 0)
            {
                Logger.Error(Messages.InvalidArgument(nameof(index), Messages.IndexOutOfRange(nameof(index), index)));
                return new(null, -1);
            }

            if (chunkSize <= 0)
            {
                Logger.Error(Messages.InvalidArgument(nameof(chunkSize), $"Chunk size cannot be {chunkSize}"));
                return new(null, -1);
            }
            
            byte[] data = new byte[chunkSize];
            long filesize = new FileInfo(filepath).Length;
            int remainder = (int) (filesize % chunkSize);
            long totalNumChunks = (filesize - remainder) / chunkSize + 1;
            bool isLastChunk = index == totalNumChunks - 1;
            long offset = (long) index * chunkSize;
            
            using (var streamer = File.OpenRead(filepath))
            {
                streamer.Position = offset;

                if (!isLastChunk)
                    await streamer.ReadAsync(data, 0, chunkSize);
                else
                {
                    data = new byte[remainder];
                    await streamer.ReadAsync(data, 0, remainder);
                }
            }

            return await Task.FromResult((data, offset));
        }

        /// <summary>
        /// Writes a sequence of bytes into a file at a specified offset.
        /// </summary>
        /// <param name="filepath">The path to the file.</param>
        /// <param name="data">The data that will be written into the file.</param>
        /// <param name="byteOffset">The number of bytes to offset when writing.</param>
        /// <returns>true, if the write was successful, otherwise false.</returns>
        public static async Task<bool> WriteChunk(string filepath, byte[] data, long byteOffset)
        {
            Logger.Assert(File.Exists(filepath), Messages.InvalidArgument(nameof(filepath), Messages.FileNotFound(filepath)));
            Logger.Assert(data != null, Messages.InvalidArgument(nameof(data), Messages.NullReference(nameof(data))));
            Logger.Assert(byteOffset >= 0, Messages.InvalidArgument(nameof(byteOffset), Messages.IndexOutOfRange(nameof(byteOffset), byteOffset)));

            if (data == null || !File.Exists(filepath) || byteOffset < 0)
            {
                return await Task.FromResult(false);
            }

            using (var streamer = File.OpenWrite(filepath))
            {
                streamer.Position = byteOffset;
                await streamer.WriteAsync(data, 0, data.Length);
            }

            return await Task.FromResult(true);
        }
    }
}
