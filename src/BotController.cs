using UnityEngine;
using System.Collections.Generic;

//Контроллер создает, удаляет боотов и следит за тем,
//что бы их на сцене было определенное количество и все находились в пределах видимости 
//для удаления используется метод DeleteBot(GameObject bot); (не должен использоваться из вне)
//для удаления из списка от вне метод DeleteFromList(GameObject bot);

[System.Serializable]
public class BotPrefab
{
    public BotType botType;
    public GameObject botGameObject;
}

public class BotController : MonoBehaviour
{
    public int botNum;
    public float timer;
    public float timerDistance;

    public Transform playerTransform;
    public BotPrefab[] botPrefabs;
    public List<GameObject> bots;
    public LayerMask groundLayer;

    public float MAX_RADIUS = 150.0f;
    public float MIN_RADIUS = 50.0f;
    /// <summary>
    /// The culling test compares squared distances, so 200 * 200 means a radius of 200 units.
    /// </summary>
    public float DELETE_RADIUS_SQR = 200.0f * 200.0f;
    public int MAX_BOT = 30;

    public float createBotTimeDelay = 5.0f;
    public float distanceCheckTimeDelay = 5.0f;

    //Через каждые createBotTimeDelay, производится попытка создать нового противника, 
    //пока количество не достигнет MAX_BOT
    //При этом производит попытки в пределах MAX_RADIUS и MIN_RADIUS
    void Update()
    {
        timer += Time.deltaTime;
        timerDistance += Time.deltaTime;

        if (timer > createBotTimeDelay && botNum < MAX_BOT)
        {
            // Resetting to a negative random value spreads spawns out, so the next one comes 5 to
            // 7.5 seconds later with the default delay.
            timer = Random.Range(-createBotTimeDelay * 0.5f, 0.0f);
            CreateBotInRadius();
        }

        if (timerDistance > distanceCheckTimeDelay)
        {
            timerDistance = 0;
            DeleteFarBots();
        }
    }

    //Создает 5 попыток поиска position для создания префаба,
    //при не удачной проверке, цикл повторится еще раз до 5 раз
    //Создается рэйкаст, направленный сверху-вниз
    //если не попадает, на круг выходит в слои Ground, то переходим к следующей попытке
    //Устанавливаем випте Y+0.1
    //Создается Quaternion.Euler(0, Random 0_360, 0.0f) (случайное направление от 0_360 градусов)
    //Определяем случайный префаб
    //Результат Инстанцируется как объект
    //В дальнейшем его поведением управляет BotController
    //При уничтожении объект вызывает DeleteFromList, после чего управление возвращается к BotController
    private void CreateBotInRadius()
    {
        int i = 5;
        //Пытаемся создать элемент в пределах миннимального и максимального радиуса
        while (i > 0)
        {
            i--;
            Vector3 target = Random.onUnitSphere;
            target.y = 0;
            float length = Random.Range(MIN_RADIUS, MAX_RADIUS);

            Vector3 pos = target.normalized * length;
            Vector3 start = GameManager.Instance.playerController.transform.position + Vector3.up * 300.0f + pos;

            RaycastHit hit;
            //Запускаем рейкаст на 600 юнитов вниз от высоты +300
            if (Physics.Raycast(start, Vector3.down, out hit, 600.0f) && hit.collider.tag == "Ground")
            {
                //Если рейкаст обнаружил попадатание на Ground слой, то
                //запрещаем попытки создать префаб
                i = 0;

                //Y координату (высоту) приподнимаем чуть выше для того, чтоб избежать проваливания коллайдера в ландшавт
                Vector3 spawnPoint = hit.point + Vector3.up * 0.1f;
                //Вращение устанавливаем случайным по Y
                Quaternion rotation = Quaternion.Euler(0.0f, Random.Range(0.0f, 360.0f), 0.0f);
                //Случайный тип

                float typeRand = Random.Range(0.0f, 1.0f);

                //В зависимости от случая (0.2 boar, 0.2 lioness, 0.2 goat, 0.2 lion)
                if (typeRand < 0.2f)
                {
                    // Each type spawns only when the hit point lies in its own height band. Here
                    // the band is 220 to 250, and for rabbits it is 8 to 15.
                    if (spawnPoint.y > 220.0f && spawnPoint.y < 250.0f) PutBot(BotType.BOAR, spawnPoint, rotation);
                }
                else if (typeRand < 0.2f)
                {
                    if (spawnPoint.y > 220.0f && spawnPoint.y < 250.0f) PutBot(BotType.BEAR, spawnPoint, rotation);
                }
                else if (typeRand < 0.4f)
                {
                    if (spawnPoint.y > 220.0f && spawnPoint.y < 250.0f) PutBot(BotType.LIONESS, spawnPoint, rotation);
                }
                else if (typeRand < 0.6f)
                {
                    if (spawnPoint.y > 220.0f && spawnPoint.y < 250.0f) PutBot(BotType.GOAT, spawnPoint, rotation);
                }
                else if (typeRand < 0.8f)
                {
                    if (spawnPoint.y > 220.0f && spawnPoint.y < 250.0f) PutBot(BotType.LION, spawnPoint, rotation);
                }

                //и выше заданной высоты для rabbit
                else if (typeRand < 1.0f)
                {
                    if (spawnPoint.y > 8.0f && spawnPoint.y < 15.0f) PutBot(BotType.RABBIT, spawnPoint, rotation);
                }
            }
        }
    }

    private void PutBot(BotType botType, Vector3 position, Quaternion rotation)
    {
        foreach (var item in botPrefabs)
        {
            if (item.botType == botType)
            {
                var go = (GameObject)Instantiate(item.botGameObject, position, rotation);
                // botNum is incremented together with the list, which keeps the MAX_BOT check in
                // Update in step.
                botNum++;
                bots.Add(go);
                break;
            }
        }
    }

    //метод производит расчет всех объектов со ссылкой 
    //если точка отстоит от игрока дальше заданного расстояния - 
    //ссылка запоминается в отдельном список, после чего ссылки используются для удаления
    private void DeleteFarBots()
    {
        //Сначала создается список ссылок на удаление и в дальнейшем используется
        //так нельзя делать итерацию по индексу и удалять в том же цикле. 
        List<int> deleteBot = new List<int>();

        for (int i = 0; i < bots.Count; i++)
        {
            if ((bots[i].transform.position - playerTransform.position).sqrMagnitude > DELETE_RADIUS_SQR)
            {
                deleteBot.Add(i);
            }
        }

        // Indices were collected in ascending order, and each removal shifts the later ones down
        // by one. For example, indices 2 and 5 are removed at 2 and then at 4.
        int balance = 0;

        //ссылка, при удалении, запрашивается из исходного списка с учетом балансировки
        foreach (var item in deleteBot)
        {
            DeleteBot(bots[item - balance]);
            bots.RemoveAt(item - balance);
            balance++;
            botNum--;
        }
    }

    //Позволяет видимым объекта проиграть анимацию перед удалением (Для мертвых)
    public void DeleteBot(GameObject bot)
    {
        //метод в mesh object - DeleteBot
        bot.SendMessage("DeleteBot");
    }

    //Удаляет ссылку из списка при смертельном уроне
    public void DeleteFromList(GameObject bot)
    {
        Debug.LogWarning(bot);
        int id = -1;
        for (int i = 0; i < bots.Count; i++)
        {
            if (bot == bots[i])
            {
                id = i;
                Debug.LogWarning("bot id = " + id);
            }
        }
           
        DeleteBot(bot);

        if (id > -1)
        {
            bots.RemoveAt(id);
            botNum--;
        }
    }

}
