/*
 * Publishes microphone loudness through static fields. Each frame it reads the latest 64 samples
 * of a looping recording from the first device. It averages their absolute values, scaled by 100.
 * That value is then smoothed over the last five frames into averageLoudness, clamped to 0-10,
 * which other scripts read as breath strength.
 */
using UnityEngine;

/// <summary>
/// Gets user input of the microphone.
/// </summary>

public class MicrophonePCMInput : MonoBehaviour
{
    private AudioClip recordClip;
    private string device;
    private int clipPosition;
    private int sampleSize = 64;
    public static float loudness;
    public static float averageLoudness;
    private float[] pcmData;
    private float sensitivity = 100;
    private int arrayLength = 5;
    private int arrayPosition = 0;
    private float sumOfLoudness = 0;
    private float[] loudnessArray;

    void Start()
    {
        pcmData = new float[sampleSize];
        device = Microphone.devices[0];
        // Records into a looping clip 999 s long at 4100 Hz, so the write position wraps back to
        // the start.
        recordClip = Microphone.Start(device, true, 999, 4100);
        loudnessArray = new float[arrayLength];
    }

    void Update()
    {
        loudness = GetAverageInputPCM();
        loudnessArray[arrayPosition] = loudness;
        arrayPosition++;
        if (arrayPosition == arrayLength)
        {
            arrayPosition = 0;
        }

        sumOfLoudness = 0;
        foreach (float l in loudnessArray)
        {
            sumOfLoudness += l;
        }
        // Always divides by five, so the first frames, before the buffer fills, read low.
        averageLoudness = Mathf.Clamp(sumOfLoudness / arrayLength, 0, 10);
    }

    private float GetAverageInputPCM()
    {
        float averageValue = 0;

        // Reads from one sample more than sampleSize behind the write head; early on, the value is
        // clamped to 0.
        clipPosition = Microphone.GetPosition(device) - (sampleSize + 1);

        if (clipPosition < 0) clipPosition = 0;

        recordClip.GetData(pcmData, clipPosition);



        foreach (float s in pcmData)
        {
            averageValue += Mathf.Abs(s);
        }

        // For example, samples averaging 0.05 in magnitude give 0.05 * 100 = 5.
        return averageValue / sampleSize * sensitivity;
    }
}
