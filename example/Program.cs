/*
 * Console walk-through that lists the video input devices and compressors, then drives one
 * CaptureClass through preview, frame grab, recording with pause and resume, stop, playback of the
 * recorded file, another grab, stop and CDispose. It prints the capture's stauts after each step,
 * and the same panel and frame handler serve every mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CaptureVideo;
using DirectX.Capture;

// Usage: example FILE. Previews the first video input device, records it to FILE and plays FILE back.
class Program
{
    static CaptureClass capture = new CaptureClass();

    static void Step(string name)
    {
        Console.WriteLine(name + ": " + capture.stauts);
    }

    static void Main(string[] args)
    {
        Panel video = new Panel();
        Capture.FrameCapHandler frame = delegate(Bitmap b) { Console.WriteLine("frame " + b.Width + "x" + b.Height); };

        foreach (Filter f in capture.GetDriversFilter()) Console.WriteLine("device: " + f.Name);
        foreach (Filter f in capture.GetCompressorFilter()) Console.WriteLine("compressor: " + f.Name);
        capture.PriViewVideo(video, capture.GetDriversFilter()[0], frame);
        Step("preview");
        Console.WriteLine("input size: " + capture.GetInputSize());
        capture.GetImage();
        Step("grab");
        // Records to the path that PlayBack reads later. With no command-line argument, args[0]
        // throws before anything is recorded.
        capture.Record(video, capture.GetDriversFilter()[0], args[0], frame);
        Step("record");
        capture.Pause();
        Step("pause");
        capture.GoOnPlay();
        Step("resume");
        capture.Stop();
        Step("stop");
        capture.PlayBack(args[0], video, frame);
        Step("play back");
        capture.GetImage();
        Step("grab");
        capture.Stop();
        Step("stop");
        capture.CDispose();
        Step("dispose");
    }
}
