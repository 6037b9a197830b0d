// Stand-in for Yarn Spinner for Unity, which no registry serves: the dialogue runner, the command
// attribute and the example NPC that src/ uses. It reads the subset of the Yarn format that
// src/Dialogue.yarn holds: "title:" headers, "---", lines, <<command Target>> and "===".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Yarn.Unity
{
    /// <summary>Marks a method that a dialogue calls as &lt;&lt;name Target&gt;&gt;.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class YarnCommandAttribute : Attribute
    {
        public string name;
        public YarnCommandAttribute(string name) { this.name = name; }
    }

    public class DialogueRunner : MonoBehaviour
    {
        public TextAsset[] yarnScripts;
        public bool IsDialogueRunning { get; private set; }

        Queue<string> steps;
        int wait;

        /// <summary>Finds the node with this title in the loaded scripts and runs it.</summary>
        public void StartDialogue(string startNode)
        {
            foreach (TextAsset script in yarnScripts)
            {
                List<string> lines = script.text.Split('\n').Select(l => l.Trim()).ToList();
                int title = lines.IndexOf("title: " + startNode);
                if (title >= 0)
                {
                    steps = new Queue<string>(lines.Skip(lines.IndexOf("---", title) + 1).TakeWhile(l => l != "===").Where(l => l != ""));
                    wait = 0;
                    IsDialogueRunning = true;
                    return;
                }
            }
            throw new ArgumentException("No Yarn node named " + startNode);
        }

        /// <summary>
        /// A line is printed and held for one second of frames; a command runs at once and the
        /// next step follows it in the same frame.
        /// </summary>
        void Update()
        {
            while (IsDialogueRunning && --wait <= 0)
            {
                if (steps.Count == 0)
                {
                    IsDialogueRunning = false;
                    return;
                }
                string step = steps.Dequeue();
                if (step.StartsWith("<<"))
                {
                    RunCommand(step.Trim('<', '>').Split(' '));
                }
                else
                {
                    Console.WriteLine(step);
                    wait = (int)Math.Round(1 / Time.deltaTime);
                }
            }
        }

        /// <summary>Calls the method marked [YarnCommand(words[0])] on a script of the object named words[1].</summary>
        static void RunCommand(string[] words)
        {
            GameObject target = GameObject.Find(words[1]);
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo m in script.GetType().GetMethods())
                {
                    if (m.GetCustomAttribute<YarnCommandAttribute>()?.name == words[0])
                    {
                        m.Invoke(script, null);
                        return;
                    }
                }
            }
            throw new ArgumentException("No command <<" + string.Join(" ", words) + ">>");
        }
    }
}

namespace Yarn.Unity.Example
{
    /// <summary>Someone to talk to: the node to start and the script that holds it.</summary>
    public class NPC : MonoBehaviour
    {
        public string talkToNode = "";
        public TextAsset scriptToLoad;
    }
}
