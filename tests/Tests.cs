/*
 * Exercises CaptureClass against the installed filter lists, checking the stauts each call leaves,
 * the frames reaching the callback and the file written. It also checks the marshaled layout of an
 * interop handle struct. Parallel runs are off because some tests swap the static filter
 * collections, and forms in Application.OpenForms are shared by the whole process.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CaptureVideo;
using DirectX.Capture;
using Interop.brameNex;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a fresh instance per test, so each gets its own capture, panel and unique temp .avi
/// path, and Dispose then releases the capture and deletes the file.
/// </summary>
public class CaptureClassTests : IDisposable
{
    static readonly Size InputSize = new Size(640, 480);
    CaptureClass capture = new CaptureClass();
    Panel video = new Panel();
    string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".avi");
    Size frame;
    int frames;

    /// <summary>
    /// Frame callback that keeps the last frame size and counts calls, so tests can check both the
    /// size and how many frames arrived.
    /// </summary>
    void Frame(Bitmap b)
    {
        frame = b.Size;
        frames++;
    }

    Filter Camera
    {
        get { return capture.GetDriversFilter()[0]; }
    }

    public void Dispose()
    {
        capture.CDispose();
        File.Delete(file);
    }

    [Fact]
    public void ListsDevicesAndCompressors()
    {
        Assert.Equal(new[] { "Stand-in camera" }, capture.GetDriversFilter().Select(f => f.Name));
        Assert.Equal(new[] { "ffdshow video encoder" }, capture.GetCompressorFilter().Select(f => f.Name));
    }

    [Fact]
    public void PreviewsGrabsAndStopsPreview()
    {
        Assert.Equal(Size.Empty, capture.GetInputSize());
        capture.PriViewVideo(video, Camera, Frame);
        Assert.Equal("Viewing", capture.stauts);
        Assert.Equal(InputSize, capture.GetInputSize());
        capture.GetImage();
        Assert.Equal(InputSize, frame);
        capture.StopPriViewVideo();
        Assert.Equal("NoThing", capture.stauts);
    }

    [Fact]
    public void RecordsGrabsPausesResumesAndStops()
    {
        capture.Record(video, Camera, file, Frame);
        Assert.Equal("Recing", capture.stauts);
        Assert.True(File.Exists(file));
        capture.GetImage();
        Assert.Equal(InputSize, frame);
        capture.Pause();
        Assert.Equal("Pausing", capture.stauts);
        capture.GoOnPlay();
        Assert.Equal("Recing", capture.stauts);
        // StopPriViewVideo does not end a recording, so stauts stays Recing until Stop.
        capture.StopPriViewVideo();
        Assert.Equal("Recing", capture.stauts);
        capture.Stop();
        Assert.Equal("NoThing", capture.stauts);
    }

    [Fact]
    public void PlaysTheRecordingBackGrabsPausesAndResumes()
    {
        capture.Record(video, Camera, file, Frame);
        capture.Stop();
        capture.PlayBack(file, video, Frame);
        Assert.Equal("Backing", capture.stauts);
        capture.GetImage();
        Assert.Equal(InputSize, frame);
        capture.Pause();
        Assert.Equal("B_Pausing", capture.stauts);
        capture.GoOnPlay();
        Assert.Equal("Backing", capture.stauts);
    }

    [Fact]
    public void PlaysBackTwiceWithoutACaptureAndGrabsOneFrame()
    {
        // Playback runs on an empty file with no prior Record, and PlayBack is called twice.
        // StopPriViewVideo must not end it, and a single GetImage must reach the callback exactly
        // once.
        File.Create(file).Dispose();
        capture.PlayBack(file, video, Frame);
        capture.PlayBack(file, video, Frame);
        capture.StopPriViewVideo();
        Assert.Equal("Backing", capture.stauts);
        capture.GetImage();
        Assert.Equal(1, frames);
    }

    [Fact]
    public void PreviewsWithoutAnAudioInputDevice()
    {
        // The audio list is static, so it is emptied only for the call and restored in finally, so
        // later tests still see the default device.
        FilterCollection installed = Filters.InstalledAudioInputDevices;
        Filters.InstalledAudioInputDevices = new FilterCollection();
        try
        {
            capture.PriViewVideo(video, Camera, Frame);
        }
        finally
        {
            Filters.InstalledAudioInputDevices = installed;
        }
        Assert.Equal("Viewing", capture.stauts);
    }

    [Fact]
    public void ShowsThePropertyWindowOfTheDevice()
    {
        capture.PriViewVideo(video, Camera, Frame);
        capture.ShowPropertyWindow(video);
        // The property page opens a form titled with the device name. Single fails unless exactly
        // one such form is open, and closing it keeps it out of later tests.
        Application.OpenForms.Cast<Form>().Single(f => f.Text == Camera.Name).Close();
    }

    [Fact]
    public void RecordWithoutTheEncoderWarnsThrowsAndRecordsNothing()
    {
        FilterCollection installed = Filters.InstalledVideoCompressors;
        Filters.InstalledVideoCompressors = new FilterCollection();
        // Record is expected to show a blocking message box. This timer ticks every 200 ms inside
        // that modal loop and closes every open form, so the call can return and throw.
        Timer closeMessageBox = new Timer { Interval = 200 };
        closeMessageBox.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
        closeMessageBox.Start();
        try
        {
            Assert.Throws<Exception>(() => capture.Record(video, Camera, file, Frame));
        }
        finally
        {
            closeMessageBox.Dispose();
            Filters.InstalledVideoCompressors = installed;
        }
        Assert.False(File.Exists(file));
        Assert.Equal("NoThing", capture.stauts);
    }
}

public class InteropTests
{
    [Fact]
    public void RemotableHandleMarshalsInTheNativeLayout()
    {
        // Eight bytes with u at offset 4 means a 4-byte field comes first and u fills the
        // remaining 4 bytes.
        Assert.Equal(8, Marshal.SizeOf(typeof(_RemotableHandle)));
        Assert.Equal(4, (int)Marshal.OffsetOf(typeof(_RemotableHandle), "u"));
        // hInproc and hRemote share storage, so a value written through one reads back through the
        // other.
        __MIDL_IWinTypes_0009 u = new __MIDL_IWinTypes_0009();
        u.hInproc = 42;
        Assert.Equal(42, u.hRemote);
    }
}
