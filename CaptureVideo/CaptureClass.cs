/*
 * Wraps a capture library so that one video input device can be previewed, recorded to a file
 * through a named compressor, or a recorded file played back. A single public status string drives
 * everything: "NoThing", "Viewing", "Recing", "Pausing", "Backing" and "B_Pausing". Pause,
 * GoOnPlay and GetImage pick the capture object or the player by that value. Each start method
 * first disposes both the capture object and the player, so a new session starts from fresh
 * objects.
 */
using System;
using DirectX.Capture;
using System.Windows.Forms;
using System.Drawing;


namespace CaptureVideo
{
    public class CaptureClass
    {
        /// <summary>
        /// Devices and compressors are listed once, when the object is built, and every later
        /// lookup and index refers to these same collections.
        /// </summary>
        Filters filters = new Filters();

        /// <summary>
        /// Stays null until PriViewVideo or Record runs. GetImage, Pause, GoOnPlay and
        /// StopPriViewVideo use it without a null check, relying on the status to say it exists.
        /// </summary>
        Capture c;
        CPlay play = new CPlay();
        /// <summary>
        /// Comparisons are exact and case-sensitive, so any other value makes every status branch
        /// do nothing.
        /// </summary>
        public string stauts = "NoThing";
        /// <summary>
        /// Releases both objects but leaves the status unchanged.
        /// </summary>
        public void CDispose()
        {
            if (c != null)
            {
                c.DisposeCapture();
            }
            if (play != null) play.DisposeCapture();

        }

        /// <summary>
        /// Copies the compressor collection into an array. It is empty when no compressors are
        /// installed.
        /// </summary>
        public Filter[] GetCompressorFilter()
        {
            Filter[] flt = new Filter[filters.VideoCompressors.Count];

            for (int a = 0; a < flt.Length; a++)
            {
                flt[a] = filters.VideoCompressors[a];
            }
            return flt;
        }

        public Filter[] GetDriversFilter()
        {
            Filter[] flt = new Filter[filters.VideoInputDevices.Count];
            for (int a = 0; a < flt.Length; a++)
            {
                flt[a] = filters.VideoInputDevices[a];
            }
            return flt;
        }

        /// <summary>
        /// Returns the position of the first compressor whose name matches exactly, or -1 if none
        /// does. Record uses this position to index the same collection.
        /// </summary>
        private int GetFfdshowIndex()
        {
            FilterCollection compressors = filters.VideoCompressors;

            for (int a = 0; a < compressors.Count; a++)
            {
                if (compressors[a] != null && compressors[a].Name.Equals("ffdshow video encoder"))
                {
                    return a;
                }

            }

            return -1;
        }
        /// <summary>
        /// The frame arrives later through the FrameCaptureComplete handler attached when the
        /// session started. Paused and idle states request nothing.
        /// </summary>
        public void GetImage()
        {
            if (stauts.Equals("Recing") || stauts.Equals("Viewing"))
                c.CaptureFrame();//截取图象
            else if (stauts.Equals("Backing"))
                play.CaptureFrame();

        }

        /// <summary>
        /// 从暂停中继续
        /// </summary>
        public void GoOnPlay()
        {
            // After this branch the status becomes "Recing", so the second check cannot also match
            // in the same call.
            if (stauts.Equals("Pausing"))
            {
                c.GoOn();
                stauts = "Recing";
            }
            if (stauts.Equals("B_Pausing"))
            {
                play.GoOn();
                stauts = "Backing";
            }

        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            // Likewise, "Pausing" never equals "Backing", so one call pauses at most one object.
            if (stauts.Equals("Recing"))
            {
                c.Pause();
                stauts = "Pausing";
            }
            if (stauts.Equals("Backing"))
            {
                play.Pause();
                stauts = "B_Pausing";
            }

        }
        /// <summary>
        /// Always swaps in a new player for the given file before starting it, and sets the status
        /// to "Backing" whatever it was.
        /// </summary>
        public void PlayBack(string FileName, Control VideoControl, Capture.FrameCapHandler f)
        {
            if (c != null) c.Stop();
            if (play != null) play.Stop();
            play.DisposeCapture();
            play = new CPlay();
            if (stauts.Equals("Recing") || stauts.Equals("Pausing"))
            {
                c.Stop();
            }
            play.Filename = FileName;
            play.PreviewWindow = VideoControl;
            play.Start();
            // Each call plays on a fresh player, so the frame handler is attached once.
            play.FrameCaptureComplete += new CPlay.FrameCapHandler(f);
            stauts = "Backing";
        }
        /// <summary>
        ///  PriViewVideo
        /// </summary>
        /// <param name="DriverFilter">设备信息</param>
        /// <Param name="VideoControl">图象播放空件</Param>
        public void PriViewVideo(Control VideoControl, Filter DriverFilter, Capture.FrameCapHandler f)
        {

            // Both objects are disposed before the new capture is built, so only a preview runs
            // afterwards. RenderPreview shows video without writing a file.
            if (c != null)
            {
                c.DisposeCapture();
                stauts = "NoThing";
            }
            if (play != null)
            {
                play.DisposeCapture();
                stauts = "NoThing";
            }
            // Takes the first audio input device, or none when the machine has no audio input.
            c = new Capture(DriverFilter, filters.AudioInputDevices.Count > 0 ? filters.AudioInputDevices[0] : null);
            c.PreviewWindow = VideoControl;
            c.RenderPreview();
            c.FrameCaptureComplete += f;
            stauts = "Viewing";
        }
        //设置视频源，录制视频
        /// <param name="DriverFilter">设备信息</param>
        /// <Param name="VideoControl">录制图象播放空件</Param>
        /// <Param name="FileName">录制文件的文件名</Param>
        public void Record(Control VideoControl, Filter DriverFilter, string FileName, Capture.FrameCapHandler f)
        {
            int cIndex;
            if (c != null)
            {
                c.Stop();
                c.DisposeCapture();
                stauts = "NoThing";
            }
            if (play != null)
            {
                play.DisposeCapture();
                stauts = "NoThing";
            }
            if (!stauts.Equals("Recing"))
            {
                // A missing compressor is reported twice: a message box, then an exception the
                // caller must catch. By then the old capture and player are already disposed.
                cIndex = GetFfdshowIndex();
                if (cIndex < 0) { MessageBox.Show("没有安装ffdshow解码器"); throw new Exception("没有安装ffdshwo 解码器"); }

                try
                {

                    c = new Capture(DriverFilter, filters.AudioInputDevices.Count > 0 ? filters.AudioInputDevices[0] : null);
                    c.PreviewWindow = VideoControl;
                    c.VideoCompressor = filters.VideoCompressors[cIndex];
                    c.Filename = FileName;
                    c.Start();
                    c.FrameCaptureComplete += f;
                    stauts = "Recing";
                }
                catch (Exception a)
                {
                    MessageBox.Show(a.Message);
                }


            }

        }

        /// <summary>
        /// 停止录制
        /// </summary>
        public void Stop()
        {
            // A recording is stopped and disposed only when some session is active. The player is
            // disposed in any case.
            if (c != null && !stauts.Equals("NoThing"))
            {
                c.Stop();
              stauts = "NoThing";
                c.DisposeCapture();
            }
            if (play != null)
            {
                play.DisposeCapture();
                stauts = "NoThing";
            }



        }

        /// <summary>
        /// Only detaches the preview window. The capture object stays alive until the next start or
        /// CDispose.
        /// </summary>
        public void StopPriViewVideo()
        {
            if (stauts.Equals("Viewing"))
            {
                c.PreviewWindow = null;
                stauts = "NoThing";
            }


        }

        public void ShowPropertyWindow(Control owner)
        {
            if (c != null)
            {
                // Index 0 is read directly, so the device must expose at least one property page.
                c.PropertyPages[0].Show(owner);
            }
        }



        public Size GetInputSize()
        {
            Size InputSize;
            if (c != null)
            {
                InputSize = c.VideoCaps.InputSize;
            }
            else
            {
                // With no capture, the default Size is returned, with width and height both 0.
                InputSize = new Size();
            }
            return InputSize;
        }
    }
}
