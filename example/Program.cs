using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host's part: loads the scenes, runs the player loop and plays a short run, doing what a
// player and the physics would do.
Scenes.Register();
SceneManager.LoadScene(0);
Engine.RunFrames(10);

// 1. Buy stage 2. There is no store here, so the purchase fails.
var purchase = Object.FindObjectOfType<PurchaseFail>();
purchase.OnPurchaseFail(new Product(), PurchaseFailureReason.PurchasingUnavailable);
Print("Buy stage 2", purchase.failText.text);

// 2. Stage 1: open level 1 through its button.
SceneManager.LoadScene(1);
Engine.RunFrames(10);
LevelManager levels = LevelManager.Instance;
LevelButton[] buttons = levels.levelButtonParent.GetComponentsInChildren<LevelButton>();
buttons[0].OpenLevel();
Engine.RunFrames(10);
Print("Open level 1", levels.levelText.text);

// 3. Drive to each waypoint marker, then to the finish.
GameObject car = GameObject.FindWithTag("Player");
while (levels.waypt.activeSelf)
{
    car.transform.position = levels.waypt.transform.position;
    levels.waypt.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
    Engine.RunFrames(10);
    Print("Waypoint", levels.coinText.text + ", " + levels.waypointTxt.text);
}
Transform finish = levels.levels[0].transform.GetChild(1);
car.transform.position = finish.position;
finish.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
Engine.RunFrames(10);
Print("Finish", "level 2 unlocked: " + buttons[1].GetComponent<Button>().interactable + ", shown as " + buttons[1].levelText.text);

// 4. Stage 2: two overtakes, then a crash into a traffic car.
SceneManager.LoadScene(2);
Engine.RunFrames(10);
car = GameObject.FindWithTag("Player");
TrafficCar[] traffic = TrafficController.Instance.cars;
for (int i = 0; i < 2; i++)
{
    car.SendMessage("OnTriggerEnter", traffic[i].transform.GetChild(2).GetComponent<Collider>());
    Engine.RunFrames(10);
    Print("Overtake", Stage2Manager.Instance.scoreDisplayText.text + ", score " + Stage2Manager.Instance.gameplayScore.text);
}
car.SendMessage("OnCollisionEnter", new Collision(traffic[2].gameObject));
Engine.RunFrames(10);
Print("Crash", "score " + Stage2Manager.Instance.scoreText.text);

static void Print(string step, string text) => System.Console.WriteLine("== " + step + ": " + text);
