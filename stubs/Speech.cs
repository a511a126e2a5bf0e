// Stand-in for Windows speech recognition (UnityEngine.Windows.Speech): the recognizers hear
// what the player types with `say`. A running KeywordRecognizer raises OnPhraseRecognized for
// one of its keywords; a running DictationRecognizer raises DictationResult for anything said
// and stops itself after AutoSilenceTimeoutSeconds without speech.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel { High, Medium, Low, Rejected }

    public enum SpeechSystemStatus { Stopped, Running, Failed }

    public enum DictationCompletionCause { Complete, AudioQualityFailure, Canceled, TimeoutExceeded, PauseLimitExceeded, NetworkFailure, MicrophoneUnavailable, UnknownError }

    public struct PhraseRecognizedEventArgs
    {
        public readonly string text;
        public readonly ConfidenceLevel confidence;
        public PhraseRecognizedEventArgs(string text, ConfidenceLevel confidence) { this.text = text; this.confidence = confidence; }
    }

    public abstract class PhraseRecognizer : IDisposable
    {
        public delegate void PhraseRecognizedDelegate(PhraseRecognizedEventArgs args);
        public event PhraseRecognizedDelegate OnPhraseRecognized;

        public bool IsRunning => Speech.running.Contains(this);
        public void Start() { if (!IsRunning) Speech.running.Add(this); }
        public void Stop() => Speech.running.Remove(this);
        public void Dispose() => Stop();

        internal abstract bool Knows(string phrase);
        /// <summary>
        /// Every phrase is raised with High confidence; the Windows recognizer reports the
        /// confidence it measured.
        /// </summary>
        internal void Raise(string phrase) => OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs(phrase, ConfidenceLevel.High));
    }

    public sealed class KeywordRecognizer : PhraseRecognizer
    {
        private readonly string[] keywords;
        public KeywordRecognizer(string[] keywords) { this.keywords = keywords.ToArray(); }
        internal override bool Knows(string phrase) => keywords.Contains(phrase);
    }

    public sealed class DictationRecognizer : IDisposable
    {
        public delegate void DictationResultDelegate(string text, ConfidenceLevel confidence);
        public delegate void DictationCompletedDelegate(DictationCompletionCause cause);

        public event DictationResultDelegate DictationResult;
        public event DictationCompletedDelegate DictationComplete;

        internal double lastHeard;
        public float AutoSilenceTimeoutSeconds { get; set; } = 20f;
        public SpeechSystemStatus Status => Speech.running.Contains(this) ? SpeechSystemStatus.Running : SpeechSystemStatus.Stopped;

        public void Start()
        {
            if (Status == SpeechSystemStatus.Running) return;
            // The silence clock starts here, and only AutoSilenceTimeoutSeconds ends the session;
            // the real recognizer also has InitialSilenceTimeoutSeconds, five seconds by default,
            // for a session in which nothing is heard.
            lastHeard = Host.realTime;
            Speech.running.Add(this);
        }

        public void Stop() => End(DictationCompletionCause.Complete);
        public void Dispose() => Speech.running.Remove(this);

        internal void End(DictationCompletionCause cause)
        {
            if (!Speech.running.Remove(this)) return;
            DictationComplete?.Invoke(cause);
        }

        internal void Hear(string text)
        {
            lastHeard = Host.realTime;
            DictationResult?.Invoke(text, ConfidenceLevel.High);
        }
    }

    internal static class Speech
    {
        internal static readonly List<object> running = new List<object>();

        internal static void Hear(string words)
        {
            foreach (object r in running.ToList())
            {
                if (!running.Contains(r)) continue;
                if (r is PhraseRecognizer p && p.Knows(words)) p.Raise(words);
                else if (r is DictationRecognizer d) d.Hear(words);
            }
        }

        // Dictation stops itself after its silence timeout.
        internal static void Tick()
        {
            foreach (DictationRecognizer d in running.OfType<DictationRecognizer>().ToList())
                if (Host.realTime - d.lastHeard >= d.AutoSilenceTimeoutSeconds - 1e-6)
                    d.End(DictationCompletionCause.TimeoutExceeded);
        }
    }
}
