/*
 * Lazily created plain singleton that turns step strings reported by game actions into a step
 * index from 0 to 17. Some transitions branch on GameManager's current order, and the index
 * selects the help sprite and text shown. GameManager.Start must assign the UI references and
 * arrays first, and both arrays need 18 entries. A step that does not fit the current index leaves
 * it unchanged, but the display still refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial
{
    private static Tutorial instance;
    public static Tutorial Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new Tutorial();
            }
            return instance;
        }
    }

    public int currentStep;
    public Image helpImage;
    public Text helpText;
    public string[] tutorialTexts;
    public Sprite[] tutorialSprites;

    public bool udonReady;

    public void UpdateHelp(string step)
    {
        // Включаем воду
        if (step == "None")
        {
            // "None" always restarts the sequence, whatever the current step.
            currentStep = 0;
        } else if ((step == "UdonWater") && (currentStep == 0))
        {
            // "UdonWater" advances only from step 0.
            currentStep = 1;
        }
        // Добавляем лапшу в воду
        else if (currentStep == 1 && step == "Noodles")
        {
            // Needs an open order. Step 2 is the egg branch and step 3 the fish branch.
            if (GameManager.Instance.currentOrder.udon[0] == "Fish")
            {
                currentStep = 3;
            } else
            {
                currentStep = 2;
            }
        }
        // Нарезаем рыбу или яйцо
        else if ((currentStep == 3 || currentStep == 2) &&
            (step == "FishSolid" || step == "Egg"))
        {
            // Step 4 is the egg branch and step 5 the fish branch.
            if (GameManager.Instance.currentOrder.udon[0] == "Fish")
            {
                currentStep = 5;
            }
            else
            {
                currentStep = 4;
            }
        }
        // Нарезали рыбу или яйцо
        else if ((currentStep == 4 || currentStep == 5) &&
            (step == "FishSliced" || step == "EggCutted"))
        {
            // A second udon entry means a sauce, so step 6; otherwise the sauce step is skipped
            // and step 7 follows.
            if (GameManager.Instance.currentOrder.udon.Count > 1)
            {
                currentStep = 6;
            } else
            {
                currentStep = 7;
            }
        }
        // Добавили соус в лапшу
        else if (currentStep == 6 &&
            (step == "Kepchuk" || step == "Mayoneese" || step == "Mustard"))
        {
            currentStep = 7;
        }
        // Возвращаемся к рису
        else if (currentStep == 7 && step == "Stove")
        {
            // "Stove" is accepted at both step 7 and step 10; the current index decides which
            // transition happens.
            currentStep = 8;
        }
        // Добавить воду в рис
        else if (currentStep == 8 && step == "WaterPan")
        {
            currentStep = 9;
        }
        // Добавить рис в воду
        else if (currentStep == 9 && step == "RicePan")
        {
            currentStep = 10;
        }
        // Включить печку
        else if (currentStep == 10 && step == "Stove")
        {
            currentStep = 11;
        }
        // Отдать рис
        else if (currentStep == 11 && step == "Rice")
        {
            // Step 12 is the tomato branch and step 13 the fish branch.
            if (GameManager.Instance.currentOrder.sushi[0] == "Fish")
            {
                currentStep = 13;
            }
            else
            {
                currentStep = 12;
            }
        }
        // Нарезка
        else if ((currentStep == 12 || currentStep == 13) &&
            (step == "FishSliced" || step == "TomatoSliced"))
        {
            // A second sushi entry leads to the sauce step 14; otherwise step 15 follows.
            if (GameManager.Instance.currentOrder.sushi.Count > 1)
            {
                currentStep = 14;
            }
            else
            {
                currentStep = 15;
            }
        }
        // Добавили соус в суши
        else if (currentStep == 14 &&
            (step == "Kepchuk" || step == "Mayoneese" || step == "Mustard"))
        {
            currentStep = 15;
        }
        // Взять нори
        else if (currentStep == 15 && step == "Nori")
        {
            currentStep = 16;
        }
        // Собрать суши
        else if (currentStep == 16 && step == "Sushi")
        {
            currentStep = 17;
        }

        // A null sprite slot hides the image, while the text is always updated.
        if(tutorialSprites[currentStep] != null)
        {
            helpImage.gameObject.SetActive(true);
            helpImage.sprite = tutorialSprites[currentStep];
        } else
        {
            helpImage.gameObject.SetActive(false);
        }
        
        helpText.text = tutorialTexts[currentStep];
    }
}
