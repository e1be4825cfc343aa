// Stand-in for DirectX.Capture, the DirectShow capture library, which no registry serves and no
// machine here can run. It drives no device and renders nothing: it reports one video input, one
// audio input and the "ffdshow video encoder" compressor, writes an empty file as the recording,
// hands out blank frames and shows a plain window as the property page.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DirectX.Capture
{
    public class Filter
    {
        public string Name;

        public Filter(string name)
        {
            Name = name;
        }
    }

    public class FilterCollection : List<Filter>
    {
    }

    /// <summary>
    /// The installed filters are static, so that a test can stand for another machine.
    /// </summary>
    public class Filters
    {
        public static FilterCollection InstalledVideoInputDevices = new FilterCollection { new Filter("Stand-in camera") };
        public static FilterCollection InstalledAudioInputDevices = new FilterCollection { new Filter("Stand-in microphone") };
        public static FilterCollection InstalledVideoCompressors = new FilterCollection { new Filter("ffdshow video encoder") };

        public FilterCollection VideoInputDevices { get { return InstalledVideoInputDevices; } }
        public FilterCollection AudioInputDevices { get { return InstalledAudioInputDevices; } }
        public FilterCollection VideoCompressors { get { return InstalledVideoCompressors; } }
    }

    public class VideoCapabilities
    {
        public Size InputSize = new Size(640, 480);
    }

    public class PropertyPage
    {
        string title;

        public PropertyPage(string title)
        {
            this.title = title;
        }

        public void Show(Control owner)
        {
            new Form { Text = title }.Show(owner);
        }
    }

    public class Capture
    {
        public delegate void FrameCapHandler(Bitmap frame);
        public event FrameCapHandler FrameCaptureComplete;

        public Control PreviewWindow;
        public Filter VideoCompressor;
        public string Filename;
        public VideoCapabilities VideoCaps = new VideoCapabilities();
        public PropertyPage[] PropertyPages;

        public Capture(Filter videoDevice, Filter audioDevice)
        {
            PropertyPages = new PropertyPage[] { new PropertyPage(videoDevice.Name) };
        }

        public void RenderPreview() { }
        public void Start() { File.Create(Filename).Dispose(); }
        public void Stop() { }
        public void Pause() { }
        public void GoOn() { }
        public void DisposeCapture() { }

        public void CaptureFrame()
        {
            if (FrameCaptureComplete != null)
                FrameCaptureComplete(new Bitmap(VideoCaps.InputSize.Width, VideoCaps.InputSize.Height));
        }
    }

    public class CPlay
    {
        public delegate void FrameCapHandler(Bitmap frame);
        public event FrameCapHandler FrameCaptureComplete;

        public string Filename;
        public Control PreviewWindow;
        VideoCapabilities caps = new VideoCapabilities();

        public void Start() { File.OpenRead(Filename).Dispose(); }
        public void Stop() { }
        public void Pause() { }
        public void GoOn() { }
        public void DisposeCapture() { }

        public void CaptureFrame()
        {
            if (FrameCaptureComplete != null)
                FrameCaptureComplete(new Bitmap(caps.InputSize.Width, caps.InputSize.Height));
        }
    }
}
