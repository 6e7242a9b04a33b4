using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    /// <summary>
    /// "Queue": QueueableTest running its three QueueItems one after another (it logs each start
    /// and end with the time).
    /// </summary>
    public static class QueueScene
    {
        public static void Register()
        {
            SceneManager.Register("Queue", () =>
            {
                Ui.Add<QueueableTest>(Ui.Obj("Queue")).s_list = new[]
                {
                    new QueueItem { Name = "First", WaitTime = 1f },
                    new QueueItem { Name = "Second", WaitTime = 2f },
                    new QueueItem { Name = "Third", WaitTime = 0.5f }
                };
            });
        }
    }
}
