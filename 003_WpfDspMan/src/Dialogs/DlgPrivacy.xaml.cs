/*
 * Shows a long privacy statement in a WPF window, choosing a Chinese or an English text from the
 * application-wide language code in App.Lang. The window's layout comes from the XAML half of this
 * partial class. The constructor builds that layout first, then writes one of two verbatim string
 * literals into the element named TextMessage. The language is checked once, when the window is
 * constructed, against two exact codes. Any other value leaves TextMessage with whatever content
 * the XAML gave it.
 */
using System.Windows;

namespace WpfDspMan.Dialogs {
   public partial class DlgPrivacy : Window {
      /// <summary>
      /// Does all its work during construction, so the text shown is fixed for the life of this
      /// window instance. If App.Lang changes while the window is open, the displayed text does not
      /// follow; only a newly constructed dialog reads the new value. The two language checks below
      /// are independent ifs rather than an if/else chain. Because "ZH" and "EN" are different
      /// strings, at most one of them can match. So at most one assignment runs, and the order of
      /// the two blocks does not change the result.
      /// </summary>
      public DlgPrivacy() {
         // Must stay first. InitializeComponent loads the XAML half of this partial class and
         // creates the named elements, including TextMessage. Until it has run, that field is not
         // set, so touching TextMessage.Content earlier would throw a NullReferenceException. Any
         // content set in the XAML for TextMessage is applied here. That content is then
         // overwritten when one of the language checks matches.
         InitializeComponent();
         // Uses C# string equality, which is ordinal and case-sensitive. A value of "zh" or "Zh"
         // therefore does not match, and neither does "ZH " with a trailing space. A null App.Lang
         // compares as false without throwing. For example, if App.Lang is "zh", this check and
         // the "EN" check both fail, and the dialog shows only the XAML-defined content of
         // TextMessage. To accept more spellings, normalise the value before comparing or add
         // further branches.
         if (App.Lang == "ZH") {
            // Assigns the Chinese statement as a single verbatim (@) literal. Line breaks, blank
            // lines and the leading spaces before each bullet are kept exactly as typed and are
            // displayed as-is. The literal opens with a line break and two empty lines, so the
            // visible text starts a few lines down. The literal also ends with a newline and an
            // empty line. This text uses full-width Chinese quotation marks, so it needs no
            // doubled quote characters. The English literal below depends on doubled quotes
            // instead.
            TextMessage.Content =
@"

哈曼隐私声明


最近更新日期：2020年1月1日

残疾人帮助
哈曼科技（深圳）有限公司《隐私声明》向残疾人提供可选择的格式。  请联系privacy@vendor.example寻求帮助。

本《隐私声明》描述了我们如何使用和披露我们在您访问我们的网站以及使用我们引用了本《隐私声明》的产品、应用程序和服务（以下统称为“本服务”）时所收集到的信息。  我们的本服务有很多种，所以有时可能会适用附加政策。这些附加政策会随相关本服务公布，如果您使用这些本服务，那么这些附加政策即成为您与我们之间协议的一部分。
就相关欧盟数据保护法律而言，除另有规定的以外，数据控制者为哈曼，哈曼负责收集和使用您的个人数据。

本《隐私声明》属于我们的《使用条款》的组成部分，可访问https://www.vendor.example/terms-use查阅《使用条款》。请认真阅读两份文件，因为这两份文件内含有关于您该如何使用本服务的重要信息。如果您无法理解我们的《隐私声明》或者《使用条款》，请通过以下信息与我们取得联系。

主要定义

“聚合信息”：是指同其他用户的信息结合在一起并被整体分析或评估的信息，这样便无法合理地识别出具体个人的身份。例如，聚合信息中可能会包含这样的陈述“上个月，我们的用户中有50%使用移动应用程序。”

“Cookies”：是指网页服务器存储在您的电脑上的文本文件，一般比较小。Cookies不能用于运行程序和向您的电脑传播病毒。Cookies是专门指定给您的，只能通过向您发布Cookies的域内的网络服务器阅读。

“个人数据”：是指能够单独用来识别或者与其他信息结合后可用来识别您身份的信息。个人数据不包括哈曼所收集到的、无法用来识别您身份的聚合信息或其他经过匿名处理的信息（包括元数据），即使这些信息源于您的个人数据，也不属于个人数据。

“使用数据”：是指关于您如何使用本服务（例如您的浏览器类型、域、网页浏览量和停留时间）的信息以及您访问本服务所用设备的信息。

“网络信标”（也称为“透明GIF”和“像素标签”）：是指嵌入在网页或电子邮件中的小代码，可用来监控网站用户或者邮件接收者的习惯。

收集和使用您的个人数据

在我们交付我们的产品，开展营销活动，收集反馈意见，提供客户服务支持，履行产品订单和开展我们的业务经营活动时，我们会收集个人数据。我们所收集的个人数据因您正在使用的本服务的不同而不同。

从您在注册、创建您的账户或者简介时向我们提供的信息中，我们可能会收集您的姓名、电子邮箱、电话号码、性别、出生日期、居住地所在国以及可以帮助我们更好地为您提供本服务的其他信息。

我们也会收集您使用我们的本服务的信息，例如您是如何使用某一本服务的。这些信息包括：

    • 特定设备信息。我们会收集特定设备信息（例如您的硬件型号、操作系统版本、设备唯一标识符和移动网络信息）。
    • 日志信息。在您使用我们的本服务时，我们会自动收集某些信息并将其存储于服务器日志中，例如使用数据、使用详情和设备事件信息（如崩溃、系统活动、硬件设置、浏览器类型、浏览器语言、您发起请求的日期和时间，以及推荐链接）。
    • 位置信息。我们可能会收集和处理您的实际位置信息。我们使用各类技术确定位置，包括IP地址、GPS和其他传感器。例如，如果我们的本服务可以提供驾驶方向、路况报告、您附近的去处推荐和类似服务，那么我们可能会收集你设备的实时或汇编地理位置信息，以便向你提供这些本服务。
    • 唯一应用程序编号。某些本服务包括唯一应用程序编号。该编号以及您的安装信息（例如，操作系统类型和应用程序版本号）可能会在安装或更新时发送给我们。

在您登录到我们的本服务时我们收集的信息可能与您的账户有关。如果信息
与您的账户有关，那么我们会将其视作个人数据。

除以上所列目的以外，我们还会将您的个人数据用于以下目的：

    • 与您沟通。我们会使用您的姓名和联系方式与您沟通，包括识别您是网站或产品的用户。
    • 验证您的身份。我们会使用您的个人数据验证您的身份。例如，我们会验证您的年龄或者您使用我们的本服务是否已经获得您的父母或者监护人的许可。
    • 向您发送营销资料。我们会使用您的个人数据制作和向您发送营销资料，例如推广电邮或小册子，让您了解我们即将发布的产品。一般情况下，您必须选择同意接收我们的营销资料，您也可以随时选择退出接收这些营销资料。欲知如何选择退出的详细信息，请参阅下文“您的选择”一节。
    • 对您的问题作出响应并满足您的请求。我们会依您的请求或者经您同意向您发送沟通信息。
    • 提供支持和接收反馈意见。我们会要求提供个人数据，以便向您提供支持。我们也会收集与您的反馈有关的个人数据。
    • 处理您的交易。我们会使用您在确认使用有效信用卡（或者其他经授权的付款方式）进行购买时提供的个人数据处理您的付款并向您发送您订购的产品。
    • 识别犯罪活动。  如果我们认为您的行为违反了有关法律或者危害到了公司、我们的用户或其他人的权利、财产或安全，我们会使用您的个人数据。
    • 履行法定义务。  我们会使用您的个人数据履行法定义务，包括对民事诉讼中的传唤、法庭命令、法律程序或举证请求作出响应。

我们也会收集一些关于以下各项的非描述性的且无法识别身份的统计信息：有多少访问者使用了我们的本服务，我们的用户如何使用我们的本服务，我们的用户如何访问我们的本服务上提供的某些内容，我们的用户访问某些内容的时长，我们的用户在访问哪些内容以及我们的用户对我们的本服务的偏好或设置。我们会为统计分析用户如何使用我们的本服务使用这些聚合信息，以便我们能够改进我们的本服务。

数据收集技术

在您使用我们的本服务时，我们使用Cookies、网络信标和其他数据收集技术（以下统称为“数据收集技术”）为您提供更好的体验。数据收集技术可以帮助您登录我们的本服务，记住您的设置和偏好，帮助您保护您的信息安全，并能使我们的合作伙伴为我们的本服务推送广告，包括按您的兴趣推送的广告。虽然我们所使用的数据收集技术会不时变更，但这些技术基本可分为以下几类：

    • 验证。我们使用Cookies验证您的账户和确定您登录账户的时间，以便您能够更加便捷地访问我们的本服务并且我们能够向您展示合适的体验和属性。
    • 安全及产品完整性。我们使用Cookies帮助我们保护您的账户和信息安全。我们还使用Cookies打击违反我们政策或者导致我们提供本服务的能力下降的行为。
    • 广告、洞察和计量。我们使用Cookies帮助我们将企业和其他组织推广的产品、服务或事业的广告展示给感兴趣的人。我们也使用Cookies帮助计量使用本服务的企业的广告活动的效果。Cookies帮助我们在同一人所用的不同浏览器和设备上发布和计量广告。
    • 网站功能与服务。我们使用Cookies启用一些功能，这些功能能够帮助我们提供本服务并为您提供最佳体验，包括帮助我们向您提供与您所在区域有关的内容。
    • 分析与研究：我们使用Cookies帮助我们更好地了解人们如何使用网站，以便我们改进本服务。例如，我们同谷歌分析合作，谷歌分析使用Cookies跟踪您与我们的本服务之间的互动。谷歌之后会收集这些信息并将其报告给我们，但不会显示个人用户的身份信息。这些信息帮助我们改进我们的本服务，以便我们能够更好地向和您一样的用户提供本服务。欲知更多关于谷歌分析的信息，请访问https://support.google.com/analytics。

尽管多数浏览器和设备都默认接受Cookies以及其他数据收集技术，但它们的设置通常允许您清除或阻止Cookies。如果您禁用Cookies，那么我们的本服务中的一些功能可能无法提供或者正常运行。

面向兴趣的广告：我们会请服务商代表我们在互联网上发布广告。这些广告服务商可能会收集一些与您访问我们的本服务并同我们的本服务进行互动有关的无法识别身份的信息。除此之外，我们的服务商还可能使用与您访问其他网站有关的信息来确定我们发布产品和服务广告的对象。如果您想了解更多这方面的信息，请访问网络广告促进会（NAI），网址为http://optout.networkadvertising.org/?c=1#!/。

共享您的个人数据

我们知道您的个人数据对您而言至关重要，所以我们会在取得您同意的情况下，为我们在收集这些数据时披露给您的原因共享这些数据。您的个人数据会通过以下方式共享：

    • 按您的指示共享。我们会按您的指示将您的信息共享给第三方。例如，当您想要同其他用户进行沟通或者想要在社交媒体上发布某些信息时，您可能会让我们共享您的个人数据。
    • 与我们的服务提供商共享。我们可能会在必要时将您的个人数据共享给我们的服务提供商，以便这些服务提供商能向我们提供服务。服务提供商是为我们的本服务的运行与维护提供支持的第三方（即其他公司和个人）。
    • 与我们的合作伙伴共享。我们可能会允许某些第三方（例如汽车制造商或消费性电子设备制造商）将我们的本服务中的某些部分整合到他们自己的设备和软件中去。这些第三方会使用我们的平台访问您的信息，以便于在他们的设备或软件上提供我们的本服务。他们可能会在不通知我们的情况下收集或使用与您使用我们平台有关的信息。这些第三方自行负责其各自的隐私政策和隐私保护做法。另外，我们可能会收集与您所使用的这些第三方设备或软件有关的信息，以帮助我们提供我们的本服务中的核心功能。
    • 与我们的母公司、子公司和关联方共享。我们可能会将您的个人数据共享给共同受哈曼所有和控制的其他公司，包括我们的子公司、母公司或者归我们的母公司所有的任何其他子公司。我们这样做的目的是为了向您提供更好的本服务并改善您的体验。
    • 为法定目的共享。我们可能会在遵守法律或法律程序（包括法院或政府命令或传唤）有合理必要时共享您的个人数据，以便侦测、防止或者解决欺诈、安全或者技术问题，强制执行本《隐私声明》和/或《使用条款》，保护哈曼、我们的用户和/或公众的权利、财产或安全。
    • 在公司交易过程中共享。如果哈曼牵涉到合并、收购、融资或者业务或资产出售中，则从用户那里收集到的用户信息可能会被转移给一位或多位参与该交易的第三方。完成该转移以后，未来信息使用受相关第三方隐私政策约束。

您的选择

您对我们如何使用您的信息进行的设置对于我们而言至关重要，我们在可能的情况下尊重您的设置。根据您的居住地点，对于您的个人数据，我们会向您提供以下选择权。

    • 访问、修改或者删除您的个人数据。您可以随时联系我们请求访问、修改或者删除我们所持有的与您有关的个人数据。请参阅后文“联系我们”一节。
    • 选择退出营销类沟通。您可以在注册选择我们的本服务时通过您的设置选择退出营销类沟通。您还可以联系我们选择退出营销类沟通。
    • 管理Cookies和其他数据收集技术。对于控制或限制我们或者服务商如何使用Cookies和其他数据收集技术，包括为营销目的使用Cookies和其他数据收集技术，您有以下多种选择：
        • 防止我们收集位置信息，您可以关闭您设备上的位置跟踪功能。
        • 防止谷歌分析使用您的数据，您可以安装谷歌的选择退出浏览器插件。
        • 选择退出面向兴趣的广告，您可以访问http://optout.networkadvertising.org/#!/并按网络广告促进会的指示进行操作。需要注意的是，如果您通过网络广告促进会选择退出，您仍旧会收到广告，但是广告将不再是面向您的兴趣的广告。另外，如果您在通过网络广告促进会选择退出之后删除了您的Cookies，使用不同的浏览器或者购买了新的设备，那么您需要再一次选择退出面向兴趣的广告。
        • 检查您的移动设备，进行设置，以根据您与您设备上应用程序的互动对广告进行控制。例如，在您的iOS设备上，启用“限制广告跟踪”设置；在您的Android手机上，启用“选择退出广告个性化”设置。

保护您的个人数据

我们采取一些用来保护您的个人数据安全的组织性和技术性安全措施，包括但不限于加密措施和身份验证工具。但需要注意的是，通过互联网传输的数据无法百分百确保安全，在网上披露的任何信息都有可能被目标接收人以外的其他人收集和使用。因此，虽然我们在努力保护您的信息，但我们无法保证您向我们的本服务传送的或者自我们的本服务传送出去的任何信息的安全。

将您的个人数据转移到境外

我们通过我们在全世界的团队管理我们的本服务，包括位于美国、印度和欧洲的团队。我们承认，每个国家的数据保护法律都存在差异，我们无法提供相同级别的保护。如果您在美国境外使用我们的本服务或者联系我们，请注意：（i）您向我们提供的信息或者我们自动收集的信息可能会被转移到美国和我们团队所在的其他国家；而且（ii）您使用我们的本服务或者提交信息即表示，您明确授权按本《隐私声明》的规定将您的信息转移到美国和我们团队所在的其他国家并在那里进行后续处理。对于我们转移您的个人数据的政策，如果您还有任何问题，请按后文所述方式联系我们。

儿童的隐私权

我们尊重儿童的隐私权。我们的本服务的目标人群不在16周岁以下，我们不会主动向16周岁以下儿童收集个人数据。如果您认为我们已经向您的子女收集信息，请通过后文所述联系方式与我们取得联系，我们会将该信息删除。

您在美国加利福尼亚州的隐私权

本节的适用范围

只有您居住在美国加利福尼亚州（居住在美国加利福尼亚州的人以下简称为“加利福尼亚州消费者”），《隐私声明》的本节规定才适用。  本节规定适用于哈曼线上和线下收集的加利福尼亚州消费者的所有个人信息，包括通过加利福尼亚州消费者的以下活动收集的信息：（a）访问我们的网站；（b）参加哈曼的活动和会议；（c）参加研究；和（d）使用我们的本服务。

在本节内，“个人信息”是指能够直接或间接识别出某一加利福尼亚州消费者身份或家庭、同某一加利福尼亚州消费者或家庭直接或间接相关、直接或间接描述某一加利福尼亚州消费者或家庭或者同某一加利福尼亚州消费者或家庭存在直接或间接联系或关联的信息。

收集、使用和披露加利福尼亚州消费者的个人信息

1）所收集的个人信息的类别：过去12个月内，哈曼收集了关于加利福尼亚州消费者的以下个人信息：

    • 身份信息，包括：全名和昵称；地址；电子邮箱；电话号码；唯一在线识别码、互联网通信协议地址（IP地址）、账户名称、访问哈曼网站和其他本服务上的功能时所有的用户名和密码；出生日期。
    • 生物识别信息，包括可以提取出识别模板（例如声纹）的录制语音以及包含身份识别信息的睡眠和健康数据。
    • （财务）支付信息，包括：付款方式；银行账号、借记卡卡号、信用卡卡号、验证码（CVV） / 识别码（CID）和到期日；账单邮寄地址。
    • 产品和服务使用信息，包括：产品名称、序列号、购买地点、产品使用信息、颜色和版本；产品点评和质保信息。
    • 商业信息，包括：已购买的产品和服务；已购产品的配送方式；您正在考虑购买并已被加入到虚拟购物车中的产品；与您退货的产品有关的信息；市场营销偏好，包括电邮营销偏好。
    • 互联网或其他电子网络活动信息，包括：哈曼网站上已访问的网页和已点击的链接；IP地址；位置信息；语言设置以及广告互动。
    • 为形成一个反映消费者偏好或者驱动行为的简况而根据（本节）以上所列各类个人信息作出的推断。
    • 针对以下人员的地理位置数据：哈曼汽车轮毂用户以及（参观了哈曼的展览并同意佩戴带有信标技术的参会者胸牌的）2019年国际消费类电子产品展览会的参会者。
    • 法律保护的类别信息，例如用于计算受众概况的性别。
    • 感官信息，包括：可以同某一消费者或家庭联系起来的听觉、视觉、热量或者类似信息。

2）所收集的个人信息的用途  过去12个月内，哈曼将以上所列各类个人信息用于以下用途：

我们通过以下信息提供本服务：
    • 身份信息
    • 生物识别信息
    • （财务）支付信息
    • 产品信息
    • 商业信息
    • 互联网或其他电子网络活动信息
    • 为形成一个反映消费者偏好的简况而根据以上所列各类个人信息作出的推断
    • 地理位置信息
    • 法律保护的类别信息
    • 感官信息
  
使用以下信息同现有及潜在客户进行沟通，包括回答与我们的本服务有关的问题：
    • 身份信息
    • 商业信息
    • 互联网或其他电子网络活动信息
    • 为形成一个反映消费者偏好的简况而根据以上所列各类个人信息作出的推断
    
我们使用以下信息就本服务以及推广事项同现有及潜在客户进行沟通：
    • 身份信息
    • 产品及服务使用信息
    • 商业信息
    
使用以下信息防范恶意的、欺骗性的、欺诈性的或者非法的活动：
    • 身份信息
    • 商业信息
    • 互联网或其他电子网络活动信息
    • 地理位置信息
    • （财务）支付信息

使用以下信息对哈曼的客户互动、交易及合法情况进行审查：
    • 身份信息
    • 商业信息
    • 互联网或其他电子网络活动信息
    • 地理位置信息

使用以下信息识别和修复能够损害哈曼产品和本服务当前预期功能的错误：
    • 身份信息
    • 互联网或其他电子网络活动信息
    • 地理位置信息
    • 产品及服务使用信息
    
将以下信息用于技术开发和展示所需的内部研究：
    • 生物识别信息
    • 商业信息
    • 互联网或其他电子网络活动信息
    • 产品信息
    • 感官信息
    • 法律保护的类别信息
    
使用以下信息验证或维持我们的本服务的品质或安全并改进、升级或者增强我们的本服务：
    
    • 互联网或其他电子网络活动信息
    • 产品及服务使用信息
    
将以下信息用于产品和本服务培训：
    • 产品及服务使用信息

短期、临时使用以下信息：
    • 身份信息
    • 生物识别信息
    • （财务）支付信息
    • 产品信息
    • 商业信息
    • 互联网或其他电子网络活动信息
    • 为形成一个反映消费者偏好的简况而根据以上所列各类个人信息作出的推断
    • 地理位置信息
    • 感官信息
    • 法律保护的类别信息

3）所收集的个人信息的来源：过去12个月内，哈曼自以下来源收集关于加利福尼亚州消费者的以下各类信息：

    •以下各类信息直接来自加利福尼亚州消费者：  身份信息；商业信息；（财务）支付信息；产品及服务使用信息；生物识别信息；感官信息；法律保护的类别信息；根据消费者提供的以上所述各类个人信息作出的推断。
    • 使用（以上所述）数据收集技术收集以下各类信息：互联网或其他电子网络活动信息和地理位置数据。
    • 以下信息来自于消费者参加的会议：身份信息和地理位置数据。

4）向第三方披露个人信息：过去12个月内，哈曼出于业务或商务目的将关于加利福尼亚州消费者的以下各类信息披露给了下述第三方：

个人信息类别以及第三方类别


身份信息披露给：

    • 服务提供商，包括数据收集技术提供商、数据分析服务提供商、网站提供商以及电子商务服务商
    • 法律规定的政府部门、执法部门以及其他方，包括在诉讼程序中披露；
    
互联网或其他电子网络活动信息披露给：
    • 服务提供商，包括数据收集技术提供商、数据分析服务提供商以及网站提供商
    
地理位置信息披露给：
    • 法律规定的政府部门、执法部门以及其他方，包括在诉讼程序中披露；
    
商业信息以及（财务）支付信息披露给：
    • 服务提供商，包括电子商务服务商
    
感官信息披露给：
    • 服务提供商，包括语音转文本服务商。
    
产品信息披露给：
    • 服务提供商，包括数据收集技术提供商、数据分析服务提供商以及网站提供商
    • 法律规定的政府部门、执法部门以及其他方，包括在诉讼程序中披露；
    
5）不出售个人信息

哈曼没有出售个人信息，也不会出售个人信息。

您在美国加利福尼亚州的隐私权

知情权

加利福尼亚州消费者有权通过提交可验证的请求知悉：
    
    • 哈曼收集该消费者的个人信息的类别和具体内容；
    • 哈曼收集个人信息的来源；
    • 哈曼出于商业目的向第三方（服务提供商除外）出售或披露的个人信息的类别以及该信息接收方的类别；以及
    • 哈曼收集、披露或者出售个人信息的业务或商业目的。

删除权

    • 加利福尼亚州消费者有权通过提交可验证的请求删除哈曼自消费者处收集的其个人信息。

知情或删除请求

如果能够证实提交请求之人的身份，则哈曼会根据相关法律规定对请求进行响应。加利福尼亚州消费者可以通过以下方式行使其权利：

    • 填写在线隐私权请求表，格式详见https://www.vendor.example/data-inquiry

    • 向privacy@vendor.example发送电子邮件

    • 拨打电话1 (555) 010-0100


我们如何验证您的请求

当您提交一份知情或删除请求时，我们会通过以下程序验证您的身份：

第1步：验证电子邮件：哈曼会向您在注册使用我们的本服务时提供的电子邮箱发送一封电子邮件。请通读该电子邮件，查看需要满足的验证条件，然后向哈曼发送一封回复邮件。以下为需要满足的条件：

    1.通读哈曼向您发送的电子邮件。  在该电子邮件中，我们会根据您的请求的性质以及您的请求所涉及的信息的敏感程度要求您回复至少两条信息，以验证您的身份。
      
    2.回复该电子邮件并向我们提供至少两条（有些情形下，至少三条）信息，哈曼会将您提供的信息与我们已经掌握的关于您的信息进行比对。  哈曼仅会将您提供的信息用于验证您的身份。

    3.确认经过我们概括后的您想要我们采取的行动（例如“删除我的个人信息”）。

    4.将回复邮件发送给原发件人（原发件人的电子邮箱一般是privacy@vendor.example），邮件中应当附带以上答案，以验证您是该邮箱的所有人。


第2步：在收到您的以上信息并确认您的身份以后，我们会按该请求采取行动。

如果您向我们发送知情或删除请求，但哈曼不知道您的电子邮箱，我们会使用电话完成以上步骤。

如果我们无法以足够的确定性来验证您的身份以响应您的请求，我们会立即通知您并解释我们无法验证您的身份的原因。


哈曼的不歧视政策

加利福尼亚州消费者根据《加利福尼亚州消费者隐私法案》的规定行使其隐私权不受哈曼的区别对待，哈曼不会在这方面歧视加利福尼亚州消费者。但是，哈曼可以向加利福尼亚州消费者收取不同的价格或费用或者向加利福尼亚州消费者提供不同级别或品质的货物或服务，但该差别同加利福尼亚州消费者的个人信息给其带来的价值是合理对应的。  如果哈曼存在这样的情况，则哈曼会向这些消费者提供任何法定通知。


授权代理人

您可以向我们提交一份填写完毕的《授权代理人指定》表，指定授权代理人行使您的知情权或删除权。  通过电子邮箱privacy@vendor.example联系我们领取该指定表。

如果授权代理人想要代表您提交知情或删除请求，则其必须随该请求一起提交：（a）加利福尼亚州法律认可的有效授权委托书；或（b）一份经您签字授权该授权代理人代表您提交该请求的文件。  另外，我们可能会要求您遵循以上所述相关流程来验证您的身份。


知悉为直接营销目的披露个人信息的权利：

根据加利福尼亚州法律，加利福尼亚州消费者可以请求我们告知我们是否已为直接营销目的将其个人信息披露给了任何第三方。未经您的同意，我们不会将您的个人信息出售给打算将这些个人信息用于营销目的任何第三方公司，也不会同这些第三方公司共享您的个人信息。想要更多了解我们遵守这些法律的情况或者对于我们的隐私保护做法和政策还存有任何问题或担忧的加利福尼亚州消费者，我们欢迎你们通过以下联系方式联系我们。


想要了解更多信息

如对于我们的隐私政策和隐私保护做法还存有任何问题或担忧，请通过电子邮箱privacy@vendor.example联系我们。

您的“禁止跟踪”浏览器设置

本网站会收集有关您在我们的本服务中的一些线上活动的个人身份可识别信息。哈曼还会同第三方互动，以了解其他网站上开始的、传递到哈曼网站的线上活动。

我们不支持“禁止跟踪”浏览器设置。“禁止跟踪”是您可以为您的浏览器进行的一项设置，让您访问的网站（包括本网站）知道您不想让这些网站收集您的个人身份可识别信息。


第三方链接和服务

我们提供链接到第三方网站的链接，这些网站由与哈曼不存在关联的组织运营。我们不会将您的个人信息披露给运营这些已链接第三方网站的组织。我们不会审核或赞同这些组织的隐私保护做法，也不会为这些隐私保护做法负责。我们鼓励您阅读每一个您所访问的网站的隐私声明。本《隐私声明》仅适用于哈曼通过本服务收集到的信息。


《隐私声明》变更

为适应新技术、行业惯例或监管要求或为其他目的，我们可能会不时修改本《隐私声明》。如果我们对本《隐私声明》作出重大变更，以致于影响到您继续使用本服务，我们会尽合理努力将这些变更通知给您（包括通过电子邮件、推送消息和/或直接向您的账户发送通知），也会要求您在下次登录本服务时肯定性地同意接受这些变更。在收到上述通知和/或作出上述同意之后继续使用本服务即代表您同意接受变更后的《隐私声明》的约束。如果您不同意接受我们对《隐私声明》所作的变更，那么您可以获得的唯一救济就是停止继续使用本服务。


问题与反馈

我们欢迎您针对本《隐私声明》或者我们的隐私保护做法提出问题和发表意见。您也可以联系我们行使你根据有关法律享有的隐私权。您可以通过以下方式联系我们：

通过电子邮件：
邮箱：privacy@vendor.example

通过书面方式：
地址：Talvitra International Industries, Incorporated
100 Sample Street, 1st Floor
Springfield, ST 00000, USA
电话：1 (555) 010-0100


《使用条款》

您还可以访问我们的《使用条款》。《使用条款》中包括对您使用本服务具有约束力的其他条款。

";
         }
         // Uses the same exact, case-sensitive comparison as the Chinese check, so only the
         // two-letter uppercase code "EN" selects the English text. Because this is a separate if
         // rather than an else branch, it is still evaluated after the Chinese block runs. It
         // simply does nothing then, since App.Lang cannot equal both codes. When a new language
         // is added, its block can follow the same pattern: one exact-code check and one
         // assignment to TextMessage.Content.
         if (App.Lang == "EN") {
            // Assigns the English statement as a verbatim (@) literal. Every embedded quotation
            // mark in it is written as a doubled quote (""), which is how a verbatim C# string
            // encodes a single quote character. The displayed text therefore shows single quote
            // characters where the source shows doubled ones. Adding an undoubled quote while
            // editing the text would end the literal early and break compilation. Like the Chinese
            // text, it starts with a line break and blank lines, but it ends right after its final
            // sentence, with no trailing newline. The two literals are independent copies, so a
            // change to one language's statement does not carry over to the other.
            TextMessage.Content =
@"

Talvitra Privacy Statement


Last Updated: 01/01/20

Assistance For The Disabled
Alternative formats of this Privacy Statement are available to individuals with a disability.  Please contact privacy@vendor.example for assistance.

This Privacy Statement describes how we use and disclose the information that we collect from you when you visit our website, and use our products, applications, and services that reference this Privacy Statement (collectively, the ""Services""). Our Services are very diverse, so sometimes additional policies may apply. These additional policies will be available with the relevant Services, and those additional policies become part of your agreement with us if you use those Services.
For the purposes of applicable EU data protection laws and unless otherwise stated, Talvitra is the data controller and is responsible for the collection and use of your Personal Data.

This Privacy Statement is incorporated into our Terms of Use at https://www.vendor.example/terms-use. Please read both documents carefully, as they contain important information about your use of the Services. If you do not understand our Privacy Statement or our Terms of Use, please contact us using the information below.

KEY DEFINITIONS

""Aggregate Information"" is information that has been combined with information about other users and analyzed or evaluated as a whole, such that no specific individual may be reasonably identified. For example, Aggregate Information may include a statement that says ""50% of our users have used the mobile app in the last month"".

""Cookies"" are text files, typically small in size, that are placed on your computer by a webpage server. Cookies cannot be used to run programs or deliver viruses to your computer. Cookies are uniquely assigned to you, and can only be read by a web server in the domain that issued the cookie to you.

""Personal Data"" is any information that can be used to identify you, either alone or in combination with other information. Personal Data does not include Aggregate Information or other anonymized information (including metadata) collected by Talvitra that cannot be used to identify you, even if such information was derived from your Personal Data.

""Usage Data"" is information about how you use the Services, such as your browser type, domains, page views, duration, and information about the device you use to access the Services.

""Web Beacons"" (also known as ""Clear GIFs"" and ""Pixel Tags"") are small bits of code embedded in web pages or in emails that are used to monitor the behavior of a website user or recipient of an email.

COLLECTING AND USING YOUR PERSONAL DATA

We collect Personal Data when we deliver our products, conduct marketing activities, gather feedback, provide customer support, fulfill product orders, and run our business operations. The Personal Data we collect varies based upon which of our Services you are using.

For the information that you provide to us during sign up or when you setup your account or profile, the information we collect may include your name, email address, telephone number, gender, date of birth, country where you reside, and other information that may help us better provide our Services to you.

We may also collect information from your use of our Services, such as how you use a particular Service. This information includes:

    • Device-specific information. We collect device-specific information (such as your hardware model, operating system version, unique device identifiers, and mobile network information).
    • Log information. When you use our Services, we automatically collect and store certain information in server logs, such as Usage Data, usage detail and device event information (e.g., crashes, system activity, hardware settings, browser type, browser language, the date and time of your request, and referral URL.)
    • Location information. We may collect and process information about your actual location. We use various technologies to determine location, including IP address, GPS, and other sensors. For example, if our Service can provide driving direction, traffic reporting, recommendation of establishments near your location, and similar services, then we may collect your device's real-time or compiled geographical information in order to provide such Service to you.
    • Unique application numbers. Certain Services include a unique application number. This number and information about your installation (for example, the operating system type and application version number) may be sent to us at the time of installation or update.

Information we collect when you are signed in to our Services may be associated with your account. When information
is associated with your account, we treat it as Personal Data.

In addition to the purposes listed above, we may also use your Personal Data to:

    • Communicate with you. We may use your name and contact information to communicate with you, including identifying you as a user of the website or product.
    • Verify your identity. We may use your Personal Data to verify who you are. For example, we may verify your age or that you have obtained your parent's or guardian's permission to use our Services.
    • Send you marketing materials. We may use your Personal Data to create and send you marketing materials, such as promotional emails or catalogues, to keep you informed of our upcoming product releases. You generally must opt-in to receiving our marketing materials, and you may opt-out of receiving them at any time. For more information on how to opt-out, please see YOUR CHOICES below.
    • Respond to your questions and fulfill your requests. We may send you communications upon your request or otherwise with your consent.
    • Provide support and receive feedback. We may request Personal Data in order to provide support to you. We may also collect Personal Data that are associated with your feedback.
    • Process your transactions. We will use the Personal Data that you provide to us in the process of making a purchase to confirm your use of a valid credit card (or other authorized method of payment), process your payment, and send you any products that you order.
    • To identify criminal activity.  We may use your Personal Data if we believe that your actions violate applicable law, or threaten the rights, property, or safety of the Company, our users, or others.
    • To comply with legal obligations.  We may use your Personal Data to comply with legal obligations, including responding to subpoenas, court orders, legal process, or discovery requests in civil litigation.

We also gather non-descriptive, non-identifiable statistical information about how many visitors use our Services, how our users use our Services, how our users access certain content available on our Services, how long our users access certain content, what content our users are accessing, and our user preferences or settings for certain Services. We use this Aggregated Information for statistical analysis of how users make use of our Services so we can better improve our Services.

DATA COLLECTION TECHNOLOGIES

We use Cookies, Web Beacons, and other data collection technologies (together, ""Data Collection Technologies"") to provide you with a better experience when you use the Services. Data Collection Technologies help you log onto the Services, remember your settings and preferences, help us keep your information safe and secure, and enable our partners to serve ads for our Services, including those targeted to your interests. While the Data Collection Technologies we use may change from time to time, they generally fall into the following categories:

    • Authentication. We use cookies to verify your account and determine when you're logged in so we can make it easier for you to access the Services and show you the appropriate experience and features.
    • Security and product integrity. We use cookies to help us keep your account and information safe and secure. We also use cookies to combat activity that violates our policies or otherwise degrades our ability to provide our Services.
    • Advertising, insights and measurement. We use cookies to help us show ads for businesses and other organizations to people who may be interested in the products, services or causes they promote. We also use cookies to help measure the performance of ad campaigns for businesses that use the Services. Cookies help us serve and measure ads across different browsers and devices used by the same person.
    • Site features and services. We use cookies to enable the functionality that helps us provide the Services and provide you with the best experience possible, including to help provide you with content relevant to your locale.
    • Analytics and research: We use Cookies to better understand how people use the website so that we can improve the Services. For example, we partner with Google Analytics, which uses Cookies to track your interactions with our Services. Google then collects that information and reports it to us, without identifying individual users. This information helps us improve our Services so that we can better serve users like you. For more information on Google Analytics, visit https://support.google.com/analytics.

Although most browsers and devices accept Cookies and other Data Collection Technologies by default, their settings usually allow you to clear or decline Cookies. If you disable Cookies, some of the features of our Services may not be available or function properly.

Interest Based Advertising: We may use vendors to serve advertisements on our behalf across the Internet. These advertising vendors may collect non-identifiable information about your visits to and interactions with our Services. In addition, our vendors may also use the information about your visits to other websites to target advertisements for products and services available from us. If you would like more information about this practice, please visit the Network Advertising Initiative (NAI) at http://optout.networkadvertising.org/?c=1#!/

SHARING YOUR PERSONAL DATA

Because we know your Personal Data is important to you, we may share your information for the reason(s) disclosed to you at the time we collect it, with your consent, as well as in the following ways:

    • At your direction. We will share your information with third parties if and when you direct us to. For example, you may ask us to share your Personal Data when you wish to interact with other users or post certain information on social media.
    • With our Service Providers. We may share your Personal Data with our Service Providers as necessary to enable them to provide services to us. Service Providers are third parties (other companies and individuals) that support the operation and maintenance of our Services.
    • With our Partners. We may allow certain third parties, such as car manufacturers or electronic consumer device manufacturers, to integrate components of our Services into their own devices and software. These third parties will use our platform to access your information to facilitate our Services on their device or software. They may elect to collect or use your information using our platform without our knowledge. These third parties are separately responsible for their own privacy policies and practices. In addition, we may collect information about these third party devices or software that you use to help us provide core functions of our Services.
    • With our parent company, subsidiaries and affiliates. We may share your Personal Data with other companies under common ownership and control of Talvitra, which may include our subsidiaries, corporate parent, or any other subsidiaries owned by our corporate parent. We do this in order to provide you better service and improve your experience.
    • For legal purposes. We may share your Personal Data as reasonably necessary to comply with law or a legal process (including a court or government order or subpoena), to detect, prevent, or otherwise address fraud, security or technical issues, to enforce this Privacy Statement and/or the Terms of Use, and to protect the rights, property or safety of Talvitra, our users, and/or the public.
    • During a corporate transaction. If Talvitra is involved in a merger, acquisition, financing, or sale of business or assets, information collected from and about users may be transferred to one or more third parties involved in such transaction and, upon such transfer, the relevant third party privacy policy or policies may govern further use of the information.

YOUR CHOICES

Your preferences about how we use your information are important to us and, when possible, we aim to honor them. Depending on where you reside, we offer the following choices that you can exercise with regard to your Personal Data.

    • Access, modify, or delete your Personal Data. You can contact us at any time to request to access, modify, or delete the Personal Data we possess about you. Please refer to the ""Contact Us"" section below.
    • Opt out of marketing communications. You can opt out of marketing communications by indicating your preference when you sign up for our Services. You may also contact us to opt-out of our marketing communications.
    • Managing Cookies and Other Data Collection Technologies. You have a number of options to control or limit how we and our vendors use Cookies and other Data Collection Technologies including for advertising:
        • To prevent location information from being collected by us at any time, you can turn off your device's location-tracking functionality.
        • To prevent your data from being used by Google Analytics, you can install Google's opt-out browser add-on.
        • To opt out of interest-based advertising, you can visit http://optout.networkadvertising.org/#!/ and follow NAI's on-screen instructions. Note that if you opt-out through the NAI, you will still receive advertising, but the advertising will not be tailored to your interests. In addition, if you opt out through NAI and later delete your Cookies, use a different browser, or buy a new device, you will need you opt out of interest-based advertising again.
        • Check your mobile device for settings that control ads based on your interactions with the applications on your device. For example, on your iOS device, enable the ""Limit Ad Tracking"" setting, and on your Android device, enable the ""Opt-out of Ads Personalization"" setting.

PROTECTING YOUR PERSONAL DATA

We use reasonable organizational and technical security measures designed to preserve the security of your Personal Data, including without limitation, encryption technologies and authentication tools. Note, however, that no data transmitted over the Internet is 100% secure and any information disclosed online can potentially be collected and used by parties other than the intended recipient. As a result, while we strive to protect your information, we cannot guarantee or warrant the security of any information you transmit to or from our Services.

TRANSFERRING YOUR PERSONAL DATA OVERSEAS

We manage our Services through our teams around the world, including our teams in the United States, India, and European Union. We acknowledge that the data protection laws may be different from country to country, and may not provide the same level of protection. If you use our Services or contact us from outside of the United States, please be advised that (i) any information you provide to us or that we automatically collect may be transferred to the United States and other countries where our teams are located; and (ii) that by using our Services or submitting information, you explicitly authorize the transfer of your information to and subsequent processing in the United States and other countries where our teams are located in accordance with this Privacy Statement. If you have any questions about our policies for transferring your Personal Data, please contact us as stated below.

CHILDREN'S PRIVACY

We respect the privacy of children. Our Services are not designed to attract an audience younger than 16, and we do not knowingly collect Personal Data from children under 16. Please contact us using the contact details below if you believe we may have collected information from your child, and we will work to delete it.

YOUR CALIFORNIA PRIVACY RIGHTS

Scope Of This Section

This section of the Privacy Statement applies only if you reside in the state of California in the United States (""California Consumer"").  This section applies to all Personal Information of California Consumers that TALVITRA collects both online and offline, including through California Consumers (a) visits to our website, (b) attendance at Talvitra events and conferences, (c) inclusion in research studies and (d) use of our Services.

As used in this section, ""Personal Information"" means information that identifies, relates to, describes, is capable of being associated with, or could reasonably be linked, directly or indirectly, with a particular California Consumer or household.

Collection, Use And Disclosure Of California Consumers  Personal Information

1) Categories Of Personal Information Collected: In the last 12 months, TALVITRA collected the following categories of Personal Information about California Consumers:

    • Identifiers, including: full name, nickname; address; email address; telephone number; unique online identifier, Internet Protocol address (""IP address""), account name, username and password used to access features on TALVITRA's website and other Services; and date of birth.
    • Biometric Information, including voice recordings, from which an identifier template, such as a voiceprint which can be extracted, and sleep and health data that contain identifying information.
    • Payment (Financial) Information, including: payment method; bank account number, debit card number, credit card number, CVV / CID, expiration date; billing address.
    • Product and service usage Information, including: product name, serial number, place of purchase, product usage information, color, and version; product reviews and warranty information.
    • Commercial Information, including: products and services purchased; shipping method for purchased products; products you are considering purchasing that are placed in your virtual shopping cart; information about products that you have returned; marketing preferences including email marketing preferences.
    • Internet Or Other Electronic Network Activity Information, including: pages visited on TALVITRA's websites and links clicked; IP address; location information; language preference and interactions with ads.
    • Inferences, drawn from the categories of Personal Information listed above (in this section) to create a profile reflecting a consumer's preferences or driving behavior.
    • Geolocation Data, for users of TALVITRA's Vehicle Hub, and for CES 2019 attendees who visited Talvitra's exhibit and agreed to wear an attendee badge with beacon technology.
    • Legally protected classifications, sex for instance for auditory profiles calculations.
    • Sensory Information, including audio, visual, thermal or similar information that can be linked or associated with a particular consumer or household.

2) Purposes For Using Personal Information Collected:  In the last 12 months, TALVITRA used the categories of Personal Information listed above for the following purposes:

To Provide Our Services
    • Identifiers
    • Biometric Information
    • Payment (Financial) Information
    • Product Information
    • Commercial Information
    • Internet or Other Electronic Network Activity Information
    • Inferences drawn from the categories of Personal Information listed above to create a profile reflecting a consumer's preferences
    • Geolocation Data
    • Legally protected classifications
    • Sensory Information
  
To Communicate With Current And Prospective Customers, Including Responding To Questions About Our Services
    • Identifiers
    • Commercial Information
    • Internet Or Other Electronic Network Activity Information
    • Inferences drawn from the categories of Personal Information listed above to create a profile reflecting a consumer's preferences.
    
To Communicate With Current And Prospective Customers About Our Services As Well As Promotion
    • Identifiers
    • Product and service usage Information
    • Commercial Information
    
To Protect Against Malicious, Deceptive, Fraudulent, Or Illegal Activity
    • Identifiers
    • Commercial Information
    • Internet Or Other Electronic Network Activity Information
    • Geolocation Data
    • Payment (Financial) Information

To Audit TALVITRA's Customer Interactions, Transactions, and Legal Compliance
    • Identifiers
    • Commercial Information
    • Internet or Other Electronic Network Activity Information
    • Geolocation Data

To Identify And Repair Errors That Impair Existing Intended Functionality Of TALVITRA Products And Services
    • Identifiers
    • Internet or Other Electronic Network Activity Information
    • Geolocation Data
    • Product and Service usage Information
    
To Undertake Internal Research For Technological Development And Demonstration
    • Biometric Information
    • Commercial Information
    • Internet or Other Electronic Network Activity Information
    • Product Information
    • Sensory Information
    • Legally protected classifications
    
To Undertake Activities To Verify Or Maintain The Quality Or Safety Of Our Services, And To Improve, Upgrade, Or Enhance Our Services
    
    • Internet or Other Electronic Network Activity Information
    • Product and service usage Information
    
For Product And Service Training
    • Product and service usage Information

For Short-term, Transient Use
    • Identifiers
    • Biometric Information
    • Payment (Financial) Information
    • Product Information
    • Commercial Information
    • Internet or Other Electronic Network Activity Information
    • Inferences drawn from the categories of Personal Information listed above to create a profile reflecting a consumer's preferences
    • Geolocation Data
    • Sensory Information
    • Legally protected classifications

3) Sources Of Personal Information Collected: In the last 12 months, TALVITRA collected the following categories of Personal Information about California Consumers from the following sources

    • Directly From California Consumers:  Identifiers; Commercial Information; Payment (Financial) Information; Product and service usage Information; Biometric Information; Sensory information; Legally protected classifications; Inferences drawn from the aforementioned categories of Personal Information provided by the consumer.
    • Data Collection Technologies (described above): Internet Or Other Electronic Network Activity Information, and Geolocation Data.
    • From Conferences attended by Consumers: Identifiers, Geolocation Data.

4) Disclosure Of Personal Information To Third Parties: In the last 12 months, TALVITRA disclosed the following categories of Personal Information about California Consumers to the following categories of third parties for a business or commercial purpose:

Category of Personal Information and Category of Third Parties


Identifiers disclosed to:

    • Service Providers, including providers of Data Collection Technologies, providers of data analytics services, website providers, and e-commerce vendors
    • Government agencies, law enforcement, and other parties as required by law, including in litigation
    
Internet or Other Electronic Network Activity Information disclosed to:
    • Service Providers, including providers of Data Collection Technologies, providers of data analytics services, and website providers
    
Geolocation Information disclosed to:
    • Government agencies, law enforcement, and other parties as required by law, including in litigation
    
Commercial Information and Payment (Financial) Information disclosed to:
    • Service Providers, including e-commerce vendor
    
Sensory information disclosed to:
    • Service Providers, including voice-to-text vendors.
    
Product Information disclosed to:
    • Service Providers, including providers of Data Collection Technologies, providers of data analytics services, and website provider
    • Government agencies, law enforcement, and other parties as required by law, including in litigation
    
5) No Sale Of Personal Information

TALVITRA does not and will not sell Personal Information.

Your California Privacy Rights

Right to Know

California Consumers have the right to submit a verifiable request to know:
    
    • The categories and specific pieces of Personal Information that TALVITRA has collected about them;
    • The categories of sources from which TALVITRA collected the Personal Information;
    • The categories of Personal Information that TALVITRA sold or disclosed to a third party (other than a service provider) for a business purpose and the categories of recipients of that information; and
    • The business or commercial purposes for TALVITRA's collection, disclosure, or sale of the Personal Information.

Right To Delete

    • California Consumers have the right to submit a verifiable request for deletion of their Personal Information that TALVITRA has collected from the Consumer.

Making Requests To Know Or For Deletion

TALVITRA will respond to requests in accordance with applicable law if it can verify the identity of the individual submitting the request. California Consumers can exercise their rights in the following ways:

    • Complete an online privacy request form at https://www.vendor.example/data-inquiry

    • Send email to privacy@vendor.example

    • Contact 1 (555) 010-0100


How We Will Verify Your Request

When you submit a request to know or a request to delete we apply the following process to verify your identity:

Step 1: Verification Email: Talvitra will send an email to the email address that you provided to register for our Services. Please read through this email and complete the verification criteria and once complete send a reply email back to Talvitra. The required criteria is described below:

    1. Read through the email that you receive from Talvitra.  In the email we will ask you to reply with at least two pieces of information to verify your identity, dependent on the nature of your request and the sensitivity of the information that is the subject of your request.
      
    2. Reply to the email and provide us with at least two (and in some cases three) pieces of information, Talvitra will match the information you provide to the information that the Company already maintains about you.  Talvitra will only use the information that you provide for the purpose of verifying your identity.

    3. Confirm our summary of the actions that you want us to take (e.g., ""delete my personal information"").

    4. Send the reply to the email back to the original sender (normally privacy@vendor.example) with the above answers to verify that you own the email address.


Step 2: After receiving the information above and confirming your identity, we take action to fulfill the request.

In the unlikely situation that you submit a request to know or a request to delete and Talvitra does not have your email address, we will perform the steps listed above via phone.

If we cannot verify your identity to a sufficient level of certainty to respond to your request, we will let you know promptly and explain why we cannot verify your identity.


TALVITRA's Non-Discrimination Policy

California Consumers have the right not to be subject to discriminatory treatment by TALVITRA for exercising their privacy rights under the California Consumer Privacy Act, and TALVITRA will not discriminate on that basis. However, TALVITRA may charge a California Consumer a different price or rate or provide a different level or quality of goods or services if the difference is reasonably related to the value provided to the California Consumer by the Consumer's Personal Information.  If TALVITRA does so, it will provide Consumers with any legally required notice.


Authorized Agents

You may designate an authorized agent to exercise your right to know or your right to delete by submitting to us a completed ""Authorized Agent Designation"" form.  You can obtain the designation form by contacting us at privacy@vendor.example.

If an authorized agent submits a request to know or a request to delete on your behalf, the authorized agent must submit with the request either (a) a power of attorney that is valid under California law, or (b) a document signed by you that authorizes the authorized agent to submit the request on your behalf.  In addition, we may ask you to follow the applicable process described above for verifying your identity.


Right to Information About Disclosures of Personal Information for Direct Marketing Purposes:

Under California law, California Consumers can request information from us whether we have disclosed Personal Information to any third parties for the third parties' direct marketing purposes. We will not sell your Personal Information to, or share it with, third-party companies for their direct marketing purposes without your consent. California Consumers desiring to request further information about our compliance with these laws or who have questions or concerns about our privacy practices and policies are welcome to contact us using the contact information below.


For More Information

For questions or concerns about TALVITRA's privacy policies and practices, please contact us at privacy@vendor.example

Your Do Not Track Browser Setting

The Site collects personally identifiable information about your online activities over time and across our Services. Talvitra also interacts with third parties to understand online activities starting from a different site and landing on a Talvitra site.

We DO NOT support the Do Not Track (DNT) browser setting. DNT is a preference you can set in your browser's settings to let the websites you visit, including the Site, know that you do not want the sites collecting your personally identifiable information.


THIRD-PARTY LINKS AND SERVICES

We provide links to third party websites operated by organizations not affiliated with Talvitra. We do not disclose your Personal Data to organizations operating such linked third-party websites. We do not review or endorse, and are not responsible for, the privacy practices of these organizations. We encourage you to read the privacy statements of each and every website that you visit. This Privacy Statement applies solely to information collected by Talvitra through the Services.


CHANGES TO THE PRIVACY STATEMENT

From time to time, we may modify this Privacy Statement to accommodate new technology, industry practices, regulatory requirements, or for other purposes. If we make material changes to this Privacy Statement that would impact your continued use of the Services, we will make reasonable efforts to notify you of such changes (including through email, push message, and/or by posting a notice directly to your account), and may also ask you to affirmatively consent to the changes at the time of your next login to the Services. By continuing to use the Services after such notice and/or consent, you agree to be bound by Privacy Statement as modified. If you do not agree with our changes to Privacy Statement, your sole and exclusive remedy will be to discontinue use of the Services.


QUESTIONS AND FEEDBACK

We welcome your questions and comments about this Privacy Statement or our privacy practices. You can also contact us to exercise your privacy rights under applicable law. You can contact us as follows:

VIA EMAIL
privacy@vendor.example

IN WRITING
Talvitra International Industries, Incorporated
100 Sample Street, 1st Floor
Springfield, ST 00000, USA
1 (555) 010-0100


TERMS OF USE

Please also visit our ""Terms of Use"" which includes other terms governing your use of the Services.";
         }
      }
   }
}
