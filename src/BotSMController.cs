using UnityEngine;
using System.Collections.Generic;

public class BotSMController : MonoBehaviour
{
    //Не используется в данной версии
    private int botNum;
    private float timer;
    private float timerDistance;

    public Transform playerTransform;
    public GameObject[] botPrefabs;
    public List<GameObject> bots;
    public LayerMask groundLayer;

    public float MAX_RADIUS = 150.0f;
    public float MIN_RADIUS = 50.0f;
    /// <summary>
    /// This is a squared distance so culling can use sqrMagnitude without a square root. 100 * 100
    /// means a radius of 100 units.
    /// </summary>
    public float DELETE_RADIUS_SQR = 100.0f * 100.0f;
    public int MAX_BOT = 10;

    public float createBotTimeDelay = 5.0f;
    public float distanceCheckTimeDelay = 5.0f;

    //Через каждые createBotTimeDelay, производится попытка создать нового противника, 
    //пока количество не достигнет MAX_BOT
    //При этом производит попытки в пределах MAX_RADIUS и MIN_RADIUS
    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so these timers advance
        // in physics steps.
        timer += Time.deltaTime;
        timerDistance += Time.deltaTime;

        // The timer resets even when all five placement attempts fail, so the next try waits a
        // full delay.
        if (timer > createBotTimeDelay && bots.Count < MAX_BOT)
        {
            timer = 0.0f;
            CreateBotInRadius();
        }

        if (timerDistance > distanceCheckTimeDelay)
        {
            timerDistance = 0.0f;
            DeleteFarBots();
        }
    }

    //Создает 5 попыток поискаposition для создания префаба,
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
        // This allows up to five attempts. Any ground hit ends the loop, even if the height filter
        // below then rejects the point.
        int i = 5;

        //Пытаемся создать элемент в пределах миннимального и максимального радиуса
        while (i > 0)
        {
            i--;

            //2Д координаты для расчета
            Vector3 target = Random.insideUnitCircle.normalized;

            //Так как игра происходит в 3Д пространстве, плоскость XZ должна быть основной
            //Исходя из этого для расчета позиции новосоздаваемого префаба, значения flat 2Д поэлементно переводим в 3Д
            //Имея координаты в X, Z (а также нулевой вектор по Y) формируем позиции для встановки
            target.z = target.y;
            target.y = 0;

            float length = Random.Range(MIN_RADIUS, MAX_RADIUS);
            target *= length;

            //Далее формируем позицию для рэйкаста, которая по Y будет +400
            Vector3 start = GameManager.Instance.playerController.transform.position + Vector3.up * 400.0f + target;

            RaycastHit hit;

            //Запускаем рейкаст на 600 юнитов вниз от высоты +400
            if (Physics.Raycast(start, Vector3.down, out hit, 600.0f, groundLayer) && hit.collider.tag == "Ground")
            {
                //Если рейкаст обнаружил попадатание на Ground слой, то
                //запрещаем попытки создать префаб
                i = 0;

                //Y координату (высоту) приподнимаем чуть выше для того, чтоб избежать проваливания коллайдера в ландшавт
                Vector3 spawnPoint = hit.point + Vector3.up * 0.1f;

                //Вращение устанавливаем случайным по Y
                Quaternion rotation = Quaternion.Euler(0.0f, Random.Range(0.0f, 360.0f), 0.0f);

                //Случайный префаб
                int index = Random.Range(0, botPrefabs.Length);

                //Ставим только если Y координата в заданных пределах
                if (spawnPoint.y > 8.0f && spawnPoint.y < 15.0f)
                {
                    PutBot(index, spawnPoint, rotation);
                }
            }
        }
    }

    private void PutBot(int index, Vector3 position, Quaternion rotation)
    {
        var go = (GameObject)Instantiate(botPrefabs[index], position, rotation);
        bots.Add(go);
    }

    //Удаляет ссылку из списка при смертельном уроне
    public void DeleteFromList(GameObject bot)
    {
        if (bots.Contains(bot))
        {
            DeleteBot(bot);

            bots.Remove(bot);
        }
    }

    //метод проверяет все объекты из списка 
    //если объект уничтожен или отстоит от игрока дальше заданного расстояния - 
    //ссылка удаляется из списка
    private void DeleteFarBots()
    {
        for (int i = 0; i < bots.Count; i++)
        {
            // In Unity, destroyed objects compare equal to null, so bots already removed elsewhere
            // are dropped from the list here.
            if (bots[i] == null)
            {
                bots.RemoveAt(i);
                // Stepping back after RemoveAt stops the loop from skipping the element that
                // shifted into slot i.
                i--;
                continue;
            }

            if ((bots[i].transform.position - playerTransform.position).sqrMagnitude > DELETE_RADIUS_SQR)
            {
                DeleteBot(bots[i]);
                bots.RemoveAt(i);
                i--;
            }
        }
    }

    //Позволяет видимым объекта проиграть анимацию перед удалением (Для мертвых)
    public void DeleteBot(GameObject bot)
    {
        // SendMessage calls DeleteBot on every component of the object that has that method.
        bot.SendMessage("DeleteBot");
    }

}
