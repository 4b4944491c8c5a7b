/*
 * Reads and checks the headers of PCM WAV files, measures their length, and converts a header with
 * an 18-byte fmt chunk to the 44-byte layout. CheckWavFileHeader, GetWavTrackLength and
 * CopiedWithConvHeadTo44 each first read the fmt chunk size at byte offset 16 through
 * GetChunkSize. They use it to place later fields, because an 18-byte fmt chunk shifts the data
 * chunk two bytes further on. CheckWavFileHeader reports problems in dialogs, GetWavTrackLength
 * returns 0.0 for any header it rejects, and CopiedWithConvHeadTo44 writes a copy only for 18-byte
 * sources.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime;
using System.Xml.Serialization;
using System.IO;

using System.Windows.Forms;

namespace ReporterTrackLoader
{
    class Wave
    {
        /// <summary>
        /// Offset 16 follows the RIFF ID, RIFF size, WAVE tag and fmt ID. BitConverter decodes the
        /// four bytes in the machine's byte order. Errors from File.Open are not caught here and
        /// reach the caller.
        /// </summary>
        static public UInt32 GetChunkSize(string filePath)
        {
            byte[] bytes = new byte[4];
            using (FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                fs.Seek(16, SeekOrigin.Begin);
                fs.Read(bytes, 0, bytes.Length);
            }

            return BitConverter.ToUInt32(bytes, 0);
        }
        /// <summary>
        /// Returns false at once unless the fmt chunk is 18 bytes long. Otherwise it reads the
        /// 46-byte header, rewrites it as 44 bytes, and copies the rest of the source after it
        /// unchanged.
        /// </summary>
        static public bool CopiedWithConvHeadTo44(string srcPath, string dstPath)
        {
            if (GetChunkSize(srcPath) != 18)
                return false;

            FileStream srcStream = null;
            byte[] bufferHead;

            srcStream = File.Open(srcPath, FileMode.Open, FileAccess.Read);

            try
            {
                BinaryReader br = new BinaryReader(srcStream);
                bufferHead = br.ReadBytes(44 + 2);

                // The fmt size becomes 16, and only the low byte is written because the upper
                // three are already 0 for a size of 18.
                bufferHead[16] = 16;
                // The RIFF size drops the two bytes that leave the fmt chunk.
                BitConverter.GetBytes(BitConverter.ToUInt32(bufferHead, 4) - 2).CopyTo(bufferHead, 4);
                // Bytes 38..45, the data ID and data size, move down to 36..43 and overwrite the
                // two extra fmt bytes at 36..37.
                for (byte i = 0; i < 8; i++)
                {
                    bufferHead[36 + i] = bufferHead[38 + i];
                }

                using (FileStream dstStream = File.Open(dstPath, FileMode.Create, FileAccess.ReadWrite))
                {
                    BinaryWriter dstBW = new BinaryWriter(dstStream);

                    dstBW.Write(bufferHead, 0, 44);

                    // The audio data is written from offset 44, right after the shortened header.
                    dstStream.Seek(44, SeekOrigin.Begin);

                    const int bufSize = 4096;
                    byte[] dataBuf = new byte[bufSize];
                    int bytes = bufSize;
                    // Copying goes on while full 4096-byte blocks come back; the first shorter
                    // read is written and ends the loop.
                    while (bytes == bufSize)
                    {
                        bytes = srcStream.Read(dataBuf, 0, dataBuf.Length);
                        dstStream.Write(dataBuf, 0, bytes);
                    }
                }

            }
            catch (Exception ex)
            {
                ShowException(ex);
                return false;
            }
            finally
            {
                // The source stream is disposed here rather than in a using block, which covers
                // both success and the caught exception.
                if (srcStream != null)
                    srcStream.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the chunk IDs, the PCM format code 1, the sample rate, the
        /// channel count and the sample size are all accepted. Header-structure problems are thrown
        /// inside the try and shown through ShowException. Unsupported rate, channels or sample
        /// size get their own dialog naming the file, and both paths return false.
        /// </summary>
        static public bool CheckWavFileHeader(String filePath)
        {
            UInt32 chunkSize = GetChunkSize(filePath);

            using (FileStream fsw = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                BinaryReader br = new BinaryReader(fsw);
                String srcFile = System.IO.Path.GetFileNameWithoutExtension(filePath);

                try
                {
                    // Only fmt sizes 16 and 18 are handled, and the offsets below depend on which
                    // one it is.
                    switch (chunkSize)
                    {
                        case 16:
                        case 18:
                            break;
                        default:
                            throw new Exception("Неверный формат wav файла (chunkSize = " + chunkSize.ToString() + ")");
                    }

                    //Проверяем формат файла
                    //1) RIFF chunk ID "RIFF"
                    byte[] bytes = new byte[5];
                    fsw.Read(bytes, 0, 4);
                    if (String.Compare(Encoding.ASCII.GetString(bytes), "RIFF") != 0)
                        throw new Exception("Неверный формат wav файла (wrong RIFF Chunk ID");
                    //2) WAVETag
                    fsw.Seek(8, SeekOrigin.Begin);
                    fsw.Read(bytes, 0, 4);
                    if (String.Compare(Encoding.ASCII.GetString(bytes), "WAVE") != 0)
                        throw new Exception("Неверный формат wav файла (wrong WAVE ID");
                    //3)"fmt " Chunk ID
                    fsw.Read(bytes, 0, 4);
                    if (String.Compare(Encoding.ASCII.GetString(bytes), "fmt ") != 0)
                        throw new Exception("Неверный формат wav файла (wrong fmt ID");
                    //4) Audio format
                    fsw.Seek(20, SeekOrigin.Begin);
                    Array.Clear(bytes, 0, bytes.Length);
                    fsw.Read(bytes, 0, bytes.Length);

                    // Format code 1 means uncompressed PCM.
                    if (BitConverter.ToUInt16(bytes, 0) != 1)
                        throw new Exception("Неверный формат wav файла (wrong Audio format ID");

                    //5) "data"
                    switch (chunkSize)
                    {
                        case 16:
                            fsw.Seek(36, SeekOrigin.Begin);
                            break;
                        case 18:
                            fsw.Seek(38, SeekOrigin.Begin);
                            break;
                    }
                    Array.Clear(bytes, 0, bytes.Length);
                    fsw.Read(bytes, 0, 4);
                    if (String.Compare(Encoding.ASCII.GetString(bytes), "data") != 0)
                        throw new Exception("Неверный формат wav файла (wrong data ID");

                    //Проверяем разрядность и параметры сэмплирования

                    fsw.Seek(0, SeekOrigin.Begin);
                    byte[] bufferHead;
                    switch (chunkSize)
                    {
                        case 16:
                            bufferHead = br.ReadBytes(44);
                            break;
                        case 18:
                            bufferHead = br.ReadBytes(46);
                            break;
                        default:
                            throw new Exception("Неверный формат wav файла (chunkSize = " + chunkSize.ToString() + ")");
                    }


                    // Only the low two bytes of the four-byte sample rate field are read, which is
                    // enough for every listed rate because all are below 65536.
                    int sampleRate = (bufferHead[24 + 1] << 8) | bufferHead[24];
                    //48kHz, 44.1kHz, 32kHz, 22kHz, 16kHz, 11kHz, 8kHz, 6kHz
                    if ((sampleRate != 48000) && (sampleRate != 44100) && (sampleRate != 32000) &&
                        (sampleRate != 22050) && (sampleRate != 16000) && (sampleRate != 11025) &&
                        (sampleRate != 8000) && (sampleRate != 6000))
                    {
                        MessageBox.Show("Частота дискретизации Файла \"" + srcFile + "\"" + Environment.NewLine +
                                          "не поддерживается", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    int numChannels = bufferHead[22];
                    if ((numChannels == 0) || (numChannels > 2))
                    {
                        MessageBox.Show("Число каналов Файла \"" + srcFile + "\"" + Environment.NewLine +
                                          "не поддерживается", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    // Divides the byte rate at offset 28 (its low three bytes) by rate times
                    // channels, which gives bytes per sample, then maps 1 and 2 to 8 and 16 bits.
                    // Example: 44100 Hz stereo with byte rate 176400 gives 176400 / 88200 = 2, so
                    // 16 bits.
                    int bitsPerSample = ((bufferHead[28 + 2] << 16) |
                                    (bufferHead[28 + 1] << 8) |
                                     bufferHead[28 + 0]) / (sampleRate * numChannels);
                    if (bitsPerSample == 1)
                        bitsPerSample = 8;
                    else
                        if (bitsPerSample == 2)
                            bitsPerSample = 16;
                        else
                        {
                            MessageBox.Show("Разрядность Файла \"" + srcFile + "\"" + Environment.NewLine +
                                              "не поддерживается", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }

                }
                catch (Exception ex)
                {
                    ShowException(ex);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the duration in seconds, or 0.0 when the header is unreadable or rejected.
        /// </summary>
        static public double GetWavTrackLength(String filePath)
        {
            // An 18-byte fmt chunk puts the data chunk two bytes further on.
            int extraFmtBytes = (int)GetChunkSize(filePath) - 16;
            using (FileStream fsw = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                BinaryReader br = new BinaryReader(fsw);

                try
                {
                    byte[] bufferHead = br.ReadBytes(44 + extraFmtBytes);


                    // ASCII decoding yields one char per byte, so string indices line up with byte
                    // offsets.
                    string chunkIds = System.Text.Encoding.ASCII.GetString(bufferHead);

                    // For a 16-byte fmt chunk, cutting at 40 keeps offsets 0..39. Removing 21
                    // chars from 15 leaves 0..14 (RIFF, size, WAVE, fmt without its space) and
                    // 36..39 (the data ID). Removing 4..7 then drops the RIFF size, which leaves
                    // RIFFWAVEfmtdata; with 18 bytes every cut moves two further.
                    chunkIds = chunkIds.Remove(40 + extraFmtBytes);
                    chunkIds = chunkIds.Remove(15, 21 + extraFmtBytes);
                    chunkIds = chunkIds.Remove(4, 4);

                    // A fact ID in place of the data ID is also accepted.
                    if ((chunkIds != "RIFFWAVEfmtdata") && (chunkIds != "RIFFWAVEfmtfact"))
                        return 0.0;

                    int sampleRate = (bufferHead[24 + 1] << 8) | bufferHead[24];

                    //48kHz, 44.1kHz, 32kHz, 22kHz, 16kHz, 11kHz, 8kHz, 6kHz
                    if ((sampleRate < 6000) || (sampleRate > 48000))
                        return 0.0;

                    int numChannels = bufferHead[22];
                    if ((numChannels == 0) || (numChannels > 2))
                        return 0.0;

                    // Uses the same bytes-per-sample derivation as CheckWavFileHeader but keeps
                    // the value as 1 or 2 instead of mapping it to bits.
                    int bitsPerSample = ((bufferHead[28 + 2] << 16) |
                                    (bufferHead[28 + 1] << 8) |
                                     bufferHead[28 + 0]) / (sampleRate * numChannels);
                    if (bitsPerSample == 0)
                        return 0.0;
                    else
                        if (bitsPerSample > 2)
                            return 0.0;

                    // The four bytes after the ID at this position are its chunk size, assembled
                    // little-endian.
                    int b_3 = bufferHead[40 + extraFmtBytes + 3];
                    int b_2 = bufferHead[40 + extraFmtBytes + 2];
                    int b_1 = bufferHead[40 + extraFmtBytes + 1];
                    int b_0 = bufferHead[40 + extraFmtBytes + 0];

                    ulong dataSizeInBytes = (ulong)((b_3 << 24) | (b_2 << 16) | (b_1 << 8) | b_0);

                    // Seconds = data bytes / (rate × channels × bytes per sample). Example:
                    // 1764000 bytes at 44100 Hz stereo with 2 bytes gives 1764000 / 176400 = 10.0.
                    return (double)dataSizeInBytes / (double)(sampleRate * numChannels * bitsPerSample);
                }
                catch (Exception ex)
                {
                    ShowException(ex);
                    return 0.0;
                }
            }
        }

        /// <summary>
        /// Shows the exception message together with the name of the method that threw it.
        /// </summary>
        static private void ShowException(Exception e)
        {
            MessageBox.Show("Exception: " + e.Message + "Method: " + e.TargetSite.Name, "Неожиданное исключение", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
